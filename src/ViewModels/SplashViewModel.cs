/*
 * Runs startup on a background task while the splash screen shows status text in Info. It installs
 * the DRAM lighting driver when its class key is missing, makes sure a lighting service process
 * started from this program's folder is running, then polls the service until it stops reporting
 * update or initialization. Info is set only through Execute.OnUIThreadSync because the work runs
 * off the UI thread. The finally block always marks service init as finished and closes the screen
 * with true only when the status loop was reached and left without an exception.
 */
using Stylet;
using nordeTia.DynamikLight.Utils;
using System;
using System.ComponentModel;
using Microsoft.Win32;
using System.Diagnostics;
using nordeTia.DynamikLight.Models;
using System.Threading;
using System.IO;

namespace nordeTia.DynamikLight.ViewModels
{
    public class SplashViewModel : Screen
    {
        /// <summary>
        /// Used here only to show error message boxes.
        /// </summary>
        private IWindowManager windowManager;

        /// <summary>
        /// 说明
        /// </summary>
        public string Info
        {
            get { return _info; }
            set
            {
                // Ordinal equality check skips PropertyChanged when the text is unchanged.
                if (string.Equals(_info, value, StringComparison.Ordinal))
                    return;
                _info = value;
                OnPropertyChanged("Info");
            }
        }
        private string _info = Language.DeviceInfo_MS0004;
        public SplashViewModel(IWindowManager windowManager)
        {
            this.windowManager = windowManager;
            // The constructor returns at once; all startup work runs on a thread-pool thread.
            System.Threading.Tasks.Task.Run(InitThread);
        }
        private void InitThread()
        {
            // Stays false unless the status loop completes; it becomes the result passed to
            // RequestClose.
            bool closeRet = false;
            try
            {
                // The return value is ignored, so a failed driver install shows a message but
                // startup carries on.
                InstallDRAMLightingDriver();
                Execute.OnUIThreadSync(() =>
               {
                   Info = Language.DeviceInfo_MS0004;
               });

                bool isOpenServiceProcess = false;

                // Opening the named mutex succeeds only if it already exists, which this code
                // takes to mean a service instance is running.
                IntPtr hMutex = Win32Api.OpenMutexW(Constant.MUTEX_ALL_ACCESS, false, ConstConfig.LightingServiceMutexName);
                if (hMutex != IntPtr.Zero)
                {
                    isOpenServiceProcess = true;
                    // This result is not checked; the service is validated again after any
                    // restart.
                    LightingServiceApi.Validate();

                    string currentPath = System.Windows.Forms.Application.StartupPath + "\\nordeTia.LightingService.exe";
                    string servicePath;
                    try
                    {
                        servicePath = LightingServiceApi.ServerPath().Path;
                    }
                    catch (Exception)
                    {
                        // An empty path never equals currentPath, so a failed path query is
                        // handled like a service running from another folder and leads to a
                        // restart.
                        servicePath = "";
                    }
                    if (servicePath != currentPath)
                    {
                        //存在服务进程并且服务进程不是在当前启动的目录时重新启动服务
                        LightingServiceApi.ExitService();
                        // Blocks with no timeout until the exiting service gives up the mutex, so
                        // the new instance started below does not overlap the old one.
                        Win32Api.WaitForSingleObject(hMutex, Constant.INFINITE);
                        isOpenServiceProcess = false;
                    }
                    // The handle is released and closed in both branches so this process keeps no
                    // hold on the service mutex.
                    Win32Api.ReleaseMutex(hMutex);
                    Win32Api.CloseHandle(hMutex);
                }
                if (!isOpenServiceProcess)
                {
                    //启动服务
                    ProcessStartInfo startInfo = new ProcessStartInfo()
                    {
                        WindowStyle = ProcessWindowStyle.Hidden,
                        FileName = "nordeTia.LightingService.exe",
                        CreateNoWindow = false,
                        ErrorDialog = false,
                        UseShellExecute = true,
                        Verb = "runas",
                        Arguments = ConstConfig.LightingServiceLaunchKey
                    };
                    // The runas verb, which needs UseShellExecute, asks for elevation; declining
                    // the prompt throws Win32Exception, handled below.
                    Process.Start(startInfo);
                    // Gives the new process a short head start before Validate; it is not a
                    // guaranteed wait for readiness.
                    Thread.Sleep(500);
                }


                if (!LightingServiceApi.Validate())
                {
                    // The generic catch shows this message to the user.
                    throw new Exception(Language.DeviceInfo_MS0001);
                }

                // Polls about every 500 ms. Updating and initializing keep waiting and only change
                // the text. Success or any other code ends the wait without an error.
                while (true)
                {

                    // The loop has no timeout; it runs as long as the service keeps reporting
                    // updating or initializing.
                    var result = LightingServiceApi.ServerStatus();
                    if (result.Code == ErrorCode.Success)
                    {
                        Execute.OnUIThreadSync(() =>
                       {
                           Info = "";
                       });
                        break;
                    }

                    if (result.Code == ErrorCode.DeviceUpdating)
                    {
                        Execute.OnUIThreadSync(() =>
                       {
                           Info = Language.DeviceInfo_MS0003;
                       });
                    }
                    else if (result.Code == ErrorCode.DeviceIniting)
                    {
                        Execute.OnUIThreadSync(() =>
                       {
                           Info = Language.DeviceInfo_MS0004;
                       });
                    }
                    else
                    {
                        Execute.OnUIThreadSync(() =>
                       {
                           Info = "";
                       });
                        // Leaving here still lets closeRet become true, the same as on success.
                        break;
                    }
                    Thread.Sleep(500);
                }
                closeRet = true;
            }
            catch (Win32Exception e)
            {
                // User declined the UAC > ACCESS IS DENIED
                Utils.Utils.ShowMessageBox(windowManager, Language.DeviceInfo_MS0002 + "nordeTia.LightingService.exe", e.Message);

            }
            catch (Exception ex)
            {
                // Any other failure, including a service that fails validation, ends up here and
                // the screen closes with false.
                Utils.Utils.ShowMessageBox(windowManager, ex.Message);
            }
            finally
            {
                // Set even after a failure, so it signals that startup is over, not that it
                // succeeded.
                Global.LightingServiceInitFinished = true;
                Execute.OnUIThreadSync(() =>
                {
                    RequestClose(closeRet);
                });
            }
        }
        /// <summary>
        /// The driver counts as installed when its CLSID key exists under HKEY_CLASSES_ROOT; the
        /// key is only opened to test for it and closed at once.
        /// </summary>
        private bool IsInstallDRAMLightingDriver()
        {
            RegistryKey rootkey = Registry.ClassesRoot;
            try
            {
                RegistryKey RK2 = rootkey.OpenSubKey("CLSID\\{05B8E7A3-7D5D-41DE-B6CC-5E6205837FB7}");
                RK2?.Close();
                return RK2 != null;
            }
            finally
            {
                rootkey?.Close();

            }

        }
        /// <summary>
        /// Returns true only when an install ran and the key exists afterwards; it returns false
        /// both when the driver was already present and when installing failed.
        /// </summary>
        private bool InstallDRAMLightingDriver()
        {
            if (!IsInstallDRAMLightingDriver())
            {
                try
                {
                    Execute.OnUIThreadSync(() =>
                    {
                        Info = Language.DeviceInfo_MS0006;
                    });
                    var psi = new ProcessStartInfo
                    {
                        Arguments = "/install /quiet",
                        FileName = Directory.GetCurrentDirectory() + "\\Driver\\DRAM\\AacSetup.exe",
                        UseShellExecute = true,
                        ErrorDialog = false,
                    };
                    // Waiting for the installer to exit lets the registry check below see its
                    // result.
                    Process.Start(psi).WaitForExit();
                }
                catch (System.ComponentModel.Win32Exception)
                {
                    // Process.Start throws Win32Exception when the installer cannot be launched,
                    // for example if the file is missing or elevation is declined.
                    Utils.Utils.ShowMessageBox(windowManager, Language.DeviceInfo_MS0002 + Directory.GetCurrentDirectory() + "\\Driver\\DRAM\\AacSetup.exe");
                    return false;
                }
                return IsInstallDRAMLightingDriver();
            }
            return false;
        }
    }
}
