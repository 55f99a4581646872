/*
 * Lets the user pick one of ten LED colours or let the colours cycle, and sets the brightness.
 * Each choice goes to the hardware through GamingWmi and is stored in
 * ConfigManager.Config.GOne7RAConfig. The constructor starts a background task that initialises
 * GamingWmi and reapplies the saved setting. When Mode is 0 it sends the colour index and
 * brightness; otherwise it sends brightness and starts a 4-second timer that steps through the ten
 * colours. OnViewLoaded copies the saved values into the bound properties once and sets Inited,
 * and LedModeChanged, VChanded and ColorChanged do nothing before that.
 */
using Stylet;
using System;
using System.Collections.Generic;
using System.Threading;
using Media = System.Windows.Media;
using System.Timers;
using Task = System.Threading.Tasks.Task;

namespace nordeTia.DynamikLight.ViewModels.GOneViewModels
{
    public class GOne7RAViewModel : Screen
    {
        /// <summary>
        /// Brightness as set in the view. VChanded and SaveConfig convert it to a byte, and
        /// GamingWmi.SetBri caps what it sends at 15.
        /// </summary>
        private double v;
        private Media.Color vColor;
        private Media.Color curColor;
        private string curColorImage;
        /// <summary>
        /// True while colours cycle; SaveConfig stores true as Mode 1 and false as Mode 0.
        /// </summary>
        private bool ledMode;
        private int selectedIndex;
        /// <summary>
        /// Set once by OnViewLoaded. Until then LedModeChanged, VChanded and ColorChanged return
        /// without sending or saving.
        /// </summary>
        private bool Inited;
        /// <summary>
        /// Index of the colour shown while cycling, kept apart from SelectedIndex. The timer moves
        /// it from 0 to 9 and back to 0, and it indexes both lists and is passed to SetMode.
        /// </summary>
        private int ledMode1;
        /// <summary>
        /// Drives cycling. The tick handler and LedModeChanged both lock on this object, so a
        /// tick's SetMode and the Stop never overlap.
        /// </summary>
        private System.Timers.Timer timer;

        public List<string> GOneColorImages
        {
            get { return gOneColorImages; }
            set
            {
                if (object.Equals(gOneColorImages, value))
                {
                    return;
                }
                gOneColorImages = value;
                this.OnPropertyChanged("GOneColorImages");
            }
        }

        public List<Media.Color> GOneColors
        {
            get { return gOneColors; }
            set
            {
                if (object.Equals(gOneColors, value))
                {
                    return;
                }
                gOneColors = value;
                this.OnPropertyChanged("GOneColors");
            }
        }

        public double V
        {
            get { return v; }
            set
            {
                if (v == value)
                {
                    return;
                }
                v = value;
                this.OnPropertyChanged("V");
            }
        }

        public Media.Color VColor
        {
            get { return vColor; }
            set
            {
                if (object.Equals(vColor, value))
                {
                    return;
                }
                vColor = value;
                this.OnPropertyChanged("VColor");
            }
        }

        public Media.Color CurColor
        {
            get { return curColor; }
            set
            {
                if (object.Equals(curColor, value))
                {
                    return;
                }
                curColor = value;
                this.OnPropertyChanged("CurColor");
            }
        }

        public string CurColorImage
        {
            get { return curColorImage; }
            set
            {
                if (object.Equals(curColorImage, value))
                {
                    return;
                }
                curColorImage = value;
                this.OnPropertyChanged("CurColorImage");
            }
        }

        public bool LedMode
        {
            get { return ledMode; }
            set
            {
                if (object.Equals(ledMode, value))
                {
                    return;
                }
                ledMode = value;
                this.OnPropertyChanged("LedMode");
            }
        }

        public int SelectedIndex
        {
            get { return selectedIndex; }
            set
            {
                if (object.Equals(selectedIndex, value))
                {
                    return;
                }
                selectedIndex = value;
                this.OnPropertyChanged("SelectedIndex");
            }
        }

        /// <summary>
        /// Preview images paired by index with gOneColors. Entry i in both lists belongs to the
        /// mode number i sent to the hardware. Both lists must hold ten entries, because the timer
        /// wraps at 9.
        /// </summary>
        private List<string> gOneColorImages = new List<string>
        {
            "../../Image/GOne/Colors/0.png",
"../../Image/GOne/Colors/1.png",
"../../Image/GOne/Colors/2.png",
"../../Image/GOne/Colors/3.png",
"../../Image/GOne/Colors/4.png",
"../../Image/GOne/Colors/5.png",
"../../Image/GOne/Colors/6.png",
"../../Image/GOne/Colors/7.png",
"../../Image/GOne/Colors/8.png",
"../../Image/GOne/Colors/9.png",
        };

        private List<Media.Color> gOneColors = new List<Media.Color>
        {
           new Media.Color{R = 0xFF, G = 0x00, B = 0x00, A=0xFF },
                new Media.Color{R = 0x00, G = 0x00, B = 0xFF, A=0xFF},
                new Media.Color{R = 0x00, G = 0xFF, B = 0x00 , A=0xFF},
                new Media.Color{R = 0xFF, G = 0x00, B = 0x7D, A=0xFF},
                new Media.Color{R = 0xFF, G = 0x00, B = 0xFF , A=0xFF},
                new Media.Color{R = 0x00, G = 0xFF, B = 0xF0 , A=0xFF},
                new Media.Color{R = 0xFF, G = 0x37, B = 0x00 , A=0xFF},
                new Media.Color{R = 0xFF, G = 0x00, B = 0xFF, A=0xFF},
                new Media.Color{R = 0x7D, G = 0x00, B = 0x7D, A=0xFF},
                new Media.Color{R = 0x7D, G = 0x00,B = 0x00, A=0xFF },
        };

        public GOne7RAViewModel()
        {
            Task.Run(() =>
            {
                GamingWmi.Init();
                Thread.Sleep(500);
                if (ConfigManager.Config.GOne7RAConfig.Mode == 0)
                {
                    GamingWmi.SetMode(ConfigManager.Config.GOne7RAConfig.ColorMode);
                    Thread.Sleep(500);
                    GamingWmi.SetBri(ConfigManager.Config.GOne7RAConfig.Bri);
                }
                else
                {
                    Execute.OnUIThreadSync(() =>
                    {
                        ledMode1 = SelectedIndex;
                        IsShowColor = false;
                    });
                    GamingWmi.SetBri(ConfigManager.Config.GOne7RAConfig.Bri);
                    timer.Start();
                }
            });

            timer = new System.Timers.Timer();
            // 4000 ms, so the colour advances once every four seconds.
            timer.Interval = 1000 * 4;
            timer.Elapsed += (a, b) =>
            {
                ledMode1++;
                // Wraps after the tenth entry: 9 becomes 10 and is reset to 0.
                if (ledMode1 > 9)
                {
                    ledMode1 = 0;
                }
                // System.Timers.Timer fires on a pool thread. Bound properties are set on the UI
                // thread, while SetMode is called from the pool thread. A tick that comes after
                // Stop changes neither, so the fixed colour chosen meanwhile stays.
                Execute.OnUIThreadSync(() =>
                {
                    try
                    {
                        if (!timer.Enabled)
                            return;
                        VColor = GOneColors[ledMode1];
                        CurColorImage = GOneColorImages[ledMode1];
                    }
                    catch (Exception ex)
                    {
                    }
                });
                // Locks the same object as the Stop in LedModeChanged. Once Stop has run, no later
                // tick reaches SetMode, and a SetMode already under way finishes first. The fixed
                // colour that ColorChanged sends afterwards is then the last mode written.
                lock (timer)
                {
                    if (timer.Enabled)
                        GamingWmi.SetMode(Convert.ToByte(ledMode1));
                }
            };
        }

        protected override void OnViewLoaded()
        {
            // Loads only on the first view load, so returning to the view keeps the values chosen
            // since.
            if (!Inited)
            {
                V = ConfigManager.Config.GOne7RAConfig.Bri;
                SelectedIndex = ConfigManager.Config.GOne7RAConfig.ColorMode;
                // Any nonzero saved Mode turns cycling on; only 0 converts to false.
                LedMode = Convert.ToBoolean(ConfigManager.Config.GOne7RAConfig.Mode);
                VColor = CurColor;
                // ColorMode must lie in 0–9, or this list lookup throws.
                CurColorImage = GOneColorImages[SelectedIndex];
                Inited = true;
            }

            base.OnViewLoaded();
        }

        public void LedModeChanged()
        {
            if (Inited)
            {
                // Turning cycling off shows the chosen colour again and stops the timer under its
                // lock. It then resends SelectedIndex through ColorChanged, which also saves.
                if (LedMode == false)
                {
                    VColor = CurColor;
                    CurColorImage = GOneColorImages[SelectedIndex];
                    IsShowColor = true;
                    lock (timer)
                        timer.Stop();
                    ColorChanged();
                }
                else
                {
                    // Cycling resumes from the chosen colour, and the first tick, four seconds
                    // later, moves one step on. With SelectedIndex 3, the first colour sent is 4.
                    ledMode1 = SelectedIndex;
                    IsShowColor = false;
                    timer.Start();
                }
                // Saves after either branch, so the new LedMode reaches the config even when
                // cycling is switched on.
                SaveConfig();
            }
        }

        public void VChanded()
        {
            if (Inited)
            {
                // Only a rounded value that differs from the saved one is sent. Convert.ToByte
                // rounds halves to even, so 6.5 gives 6 and 7.5 gives 8, and it throws for values
                // outside 0–255.
                if (Convert.ToByte(V) != ConfigManager.Config.GOne7RAConfig.Bri)
                {
                    GamingWmi.SetBri(Convert.ToByte(V));
                    SaveConfig();
                }
            }
        }

        public void ColorChanged()
        {
            if (Inited)
            {
                // Sends SelectedIndex as the mode number; SetMode caps it at 10.
                VColor = CurColor;
                CurColorImage = GOneColorImages[SelectedIndex];
                GamingWmi.SetMode(Convert.ToByte(SelectedIndex));
                SaveConfig();
            }
        }

        private void SaveConfig()
        {
            // Creates the section if the config has none, then overwrites all three fields from
            // the current properties.
            ConfigManager.Config.GOne7RAConfig = ConfigManager.Config.GOne7RAConfig ?? new GOne7RAConfig();
            ConfigManager.Config.GOne7RAConfig.Mode = Convert.ToByte(LedMode);
            ConfigManager.Config.GOne7RAConfig.ColorMode = Convert.ToByte(SelectedIndex);
            ConfigManager.Config.GOne7RAConfig.Bri = Convert.ToByte(V);
            ConfigManager.SaveConfig();
        }

        /// <summary>
        /// Starts true. It is cleared while colours cycle and set again when a fixed colour is
        /// chosen.
        /// </summary>
        private bool isShowColor = true;

        public bool IsShowColor
        {
            get { return isShowColor; }
            set
            {
                if (isShowColor == value)
                {
                    return;
                }
                isShowColor = value;
                this.OnPropertyChanged("IsShowColor");
            }
        }
    }
}
