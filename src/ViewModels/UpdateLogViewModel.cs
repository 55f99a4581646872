/*
 * Reads the update log once, at construction, from a text file chosen by the current UI language
 * and exposes it through UpdateLog, which raises a change notification only when the text actually
 * differs.
 */
using System;
using System.IO;
using System.Text;
using Stylet;

namespace nordeTia.DynamikLight.ViewModels
{
    public class UpdateLogViewModel : Screen
    {
        private string _updateLog;
        public UpdateLogViewModel()
        {
            ReadLogFromFile();
        }

        public string UpdateLog
        {
            get
            {
                return _updateLog;
            }
            set
            {
                if (string.Equals(_updateLog, value, StringComparison.Ordinal)) return;
                _updateLog = value;
                OnPropertyChanged("UpdateLog");
            }
        }

        private void ReadLogFromFile()
        {
            // Any failure, such as a missing file, is swallowed and leaves UpdateLog null, so the
            // view shows nothing instead of an error.
            try
            {
                string filePath = "./UpdateLog/ch.txt";
                // Only zh-CN selects ch.txt; every other language falls back to en.txt. Both paths
                // are relative to the current directory.
                if (LanguageManager.CurrentLanguage == "zh-CN")
                {
                    filePath = "./UpdateLog/ch.txt";
                }
                else
                {
                    filePath = "./UpdateLog/en.txt";
                }
                // On .NET (Core) Encoding.Default is UTF-8, not the ANSI code page, so the files
                // are saved as UTF-8.
                using (StreamReader sr = new StreamReader(filePath, Encoding.Default))
                {
                    UpdateLog = sr.ReadToEnd();
                }
            }
            catch (Exception)
            { }
        }
    }
}
