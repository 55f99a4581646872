/*
 * Checks the update server for a newer version and, when one is allowed, hands over to an external
 * updater program. All four entry points call UpdateApi.GetUpdateInfo and require, in order, a
 * Success code, HaseNewVersion and CanUpdate. They differ on failure: one throws, one stays
 * silent, one shows a message box and one just returns; the two taking an IWindowManager also ask
 * the user first. RunUpdateExe passes its settings as Base64 JSON on the command line, asks the
 * lighting service to exit and waits for its mutex. It then starts the updater elevated and shuts
 * the application down.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Windows;
using nordeTia.DynamikLight.Http;
using nordeTia.DynamikLight.Models.Result.Update;
using nordeTia.DynamikLight.Utils;
using nordeTia.DynamikLight.ViewModels;
using Newtonsoft.Json;
using Stylet;

namespace nordeTia.DynamikLight.Update
{
    /// <summary>
    /// Serialized with Newtonsoft.Json under these exact property names, so renaming one changes
    /// the JSON keys the updater receives; lang is "ch" unless set.
    /// </summary>
    public class RunUpdateExeParam
    {
        public string updateId { get; set; }
        public string theme { get; set; }
        public string updateInfoUrl { get; set; }
        public string appExeName { get; set; }
        public string appName { get; set; }
        public string callbackParam { get; set; }
        public string lang { get; set; } = "ch";

    }

    /// <summary>
    /// 在线升级
    /// </summary>
    public class Update
    {



        public static void RunUpdateExe()
        {
            try
            {
                // lang is "ch" only when the current language equals "zh-CN"; any other value
                // gives "en".
                var p = new RunUpdateExeParam()
                {
                    appExeName = @"nordeTia.DynamikLight.exe",
                    appName = "nordeTia.DynamikLight.exe",
                    callbackParam = "",
                    lang = LanguageManager.CurrentLanguage=="zh-CN"? "ch":"en",
                    theme = "",
                    updateId = "YOUR_UPDATE_ID",
                    updateInfoUrl = "update.vendor.example/api/Client/UpdateInfoEx?appId=YOUR_APP_ID&curVersion=1.0.5.2"
                };

                string jsonString = JsonConvert.SerializeObject(p); ;


                // Encoding.Default is UTF-8 on .NET 10, as in Utils, so the updater reads UTF-8
                // JSON.
                var tmpBase64 = Convert.ToBase64String(Encoding.Default.GetBytes(jsonString));

                // With UseShellExecute, the "runas" verb raises the UAC prompt. Declining it makes
                // Process.Start throw; the lighting service is started again and the outer catch
                // wraps that exception.
                ProcessStartInfo info = new ProcessStartInfo
                {
                    WindowStyle = ProcessWindowStyle.Hidden,
                    FileName = @"VendorUpdate.exe",
                    CreateNoWindow = false,
                    ErrorDialog = false,
                    UseShellExecute = true,
                    Arguments = tmpBase64,
                    Verb = "runas"
                };


                // File.Exists resolves this relative name against the current working directory.
                if (File.Exists("VendorUpdate.exe"))
                {
                    //标记退出
                    Global.Exit = true;
                    try
                    {
                        // A failed exit request is ignored; the mutex wait below is what holds the
                        // update back until the service's mutex is free.
                        LightingServiceApi.ExitService();
                    }
                    catch
                    {

                    }
                    // A zero handle means no such mutex is open, so there is nothing to wait for.
                    // Otherwise uint.MaxValue is INFINITE, so the wait has no time limit: it
                    // returns once the owner releases the mutex or exits. The mutex is then
                    // released and its handle closed.
                    var guidmu = Win32Api.OpenMutexW(Win32Api.MUTEX_ALL_ACCESS, false, ConstConfig.LightingServiceMutexName);
                    if (guidmu != IntPtr.Zero)
                    {
                        Win32Api.WaitForSingleObject(guidmu, uint.MaxValue);
                        Win32Api.ReleaseMutex(guidmu);
                        Win32Api.CloseHandle(guidmu);
                    }

                    try
                    {
                        Process.Start(info);
                    }
                    catch
                    {
                        // The updater did not start, so the program keeps running: clear the exit
                        // flag and start the lighting service again, as the splash starts it.
                        Global.Exit = false;
                        Process.Start(new ProcessStartInfo { WindowStyle = ProcessWindowStyle.Hidden, FileName = ConstConfig.LightingServiceName, ErrorDialog = false, UseShellExecute = true, Verb = "runas", Arguments = ConstConfig.LightingServiceLaunchKey });
                        throw;
                    }
                    // Shutdown runs on the UI thread and OnUIThreadSync waits for it, so
                    // RunUpdateExe does not return before the application has begun to close.
                    Execute.OnUIThreadSync(() =>
                    {
                        System.Windows.Application.Current.Shutdown();
                    });


                }
                else
                {
                    // Caught by the outer catch below and reworded like every other failure.
                    throw new Exception(Language.Update_MS0007);
                }



            }
            catch (Exception e)
            {
                // Every failure ends here as a new Exception whose text is MS0001 + the updater
                // name + MS0002 + the original message; the original exception is not attached as
                // InnerException.
                throw new Exception(Language.Update_MS0001 + "VendorUpdate.exe" + Language.Update_MS0002 + e.Message);
            }

        }

        /// <summary>
        /// 手动检查更新 
        /// </summary>
        public static void ManualUpdate()
        {
            // Exceptions from the server request are not caught here and reach the caller
            // unchanged.
            var ret = UpdateApi.GetUpdateInfo();

            if(ret.Code != UpdateCode.Success)
            {
                throw new Exception(Language.Update_MS0006 + ret.Code);
            }

            if(!ret.HaseNewVersion)
            {
                throw new Exception(Language.Update_MS0005);
            }

            if(!ret.CanUpdate)
            {
                throw new Exception(Language.Update_MS0003 + ret.AppWebSite + Language.Update_MS0004);
            }

            Update.RunUpdateExe();


            return;
        }

        /// <summary>
        /// Runs the same checks as ManualUpdate, but every failure, including one thrown by
        /// RunUpdateExe, ends in a silent return.
        /// </summary>
        public static void AutoUpdate()
        {
            try
            {
                var ret = UpdateApi.GetUpdateInfo();
                if (ret.Code != UpdateCode.Success)
                {
                    return;
                }

                if (!ret.HaseNewVersion)
                {
                    return;
                }

                if (!ret.CanUpdate)
                {
                    return;
                }

                Update.RunUpdateExe();
            }
            catch
            {
                return;
            }



            return;
        }

        /// <summary>
        /// Any exception from the checks or from RunUpdateExe is shown to the user as a message
        /// instead of reaching the caller.
        /// </summary>
        public static void ManualUpdate(IWindowManager windowManager)
        {
            try
            {
                var ret = UpdateApi.GetUpdateInfo();

                if (ret.Code != UpdateCode.Success)
                {
                    throw new Exception(Language.Update_MS0006 + ret.Code);
                }

                if (!ret.HaseNewVersion)
                {
                    throw new Exception(Language.Update_MS0005);
                }

                if (!ret.CanUpdate)
                {
                    throw new Exception(Language.Update_MS0003 + ret.AppWebSite + Language.Update_MS0004);
                }

                bool  bUpdate = false;

                // OnUIThreadSync blocks until the dialog closes, so bUpdate is already set when it
                // is tested below; only a Yes answer starts the updater.
                Execute.OnUIThreadSync(() =>
                {
                    if (WindowManagerEx.ShowMessageBoxEx(windowManager, Language.Update_MS0008 + "\n" + ret.NewVersionDescription + "\n" + Language.Update_MS0009, "", MessageBoxButton.YesNo, MessageBoxImage.None, MessageBoxResult.None, MessageBoxResult.None, Utils.Utils.MessageBoxButtonLabels) == MessageBoxResult.Yes)
                    {
                        bUpdate = true;
                    }
                });

                if(!bUpdate)
                {
                    return;
                }

                Update.RunUpdateExe();

                return;
            }
            catch(Exception e)
            {
                Utils.Utils.ShowMessageBox(windowManager, e.Message);

            }

            return;
        }

        public static void AutoUpdate(IWindowManager windowManager)
        {
            UpdateInfoResult ret;
            try
            {
                ret = UpdateApi.GetUpdateInfo();
            }
            catch(Exception)
            {
                // A failed request becomes a Failed code, so it returns through the same check as
                // a negative server reply.
                ret = new UpdateInfoResult() { Code = UpdateCode.Failed };
            }


            if (ret.Code != UpdateCode.Success)
            {
                return;
            }

            if (!ret.HaseNewVersion)
            {
                return;
            }

            if (!ret.CanUpdate)
            {
                return;
            }

            bool bUpdate = false;
            // The check date is saved only once an update is available, and before the user
            // answers, so declining still records it.
            ConfigManager.Config.NormalConfig.LastCheckUpdateDate = System.DateTime.Today.ToString("yyyy/MM/dd");
            ConfigManager.SaveConfig();
            Execute.OnUIThreadSync(() =>
            {
                if (WindowManagerEx.ShowMessageBoxEx(windowManager, Language.Update_MS0008 + "\n" + ret.NewVersionDescription + "\n" + Language.Update_MS0009, "", MessageBoxButton.YesNo, MessageBoxImage.None, MessageBoxResult.None, MessageBoxResult.None, Utils.Utils.MessageBoxButtonLabels) == MessageBoxResult.Yes)
                {
                    bUpdate = true;
                }

            });

            if (!bUpdate)
            {
                return;
            }


            // Unlike ManualUpdate(IWindowManager) and AutoUpdate(), this method does not catch
            // exceptions from RunUpdateExe, so they reach the caller.
            Update.RunUpdateExe();

        }

    }




}
