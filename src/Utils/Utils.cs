/*
 * Collects static helpers for the rest of the program, grouped here by purpose. It converts colors
 * between WPF Color, ColorMine Rgb and CusColor, and shows message boxes on the UI thread with
 * localized button labels. It also sets the process UI language and reads BIOS values from the
 * registry. It turns on start-at-logon through the HKLM Run key or a Task Scheduler task, and
 * turns any object into Base64 JSON. The helpers share no state, so they can be called in any
 * order, but writing under HKLM and registering a highest-level task generally need administrator
 * rights.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Management;
using System.Text;
using System.Windows;
using ColorMine.ColorSpaces;
using nordeTia.DynamikLight.Models;
using nordeTia.DynamikLight.ViewModels;
using Microsoft.Win32;
using Microsoft.Win32.TaskScheduler;
using Newtonsoft.Json;
using Stylet;

namespace nordeTia.DynamikLight.Utils
{
    public static class Utils
    {
        /// <summary>
        /// ColorMine stores channels as doubles; the reverse conversion below casts them back to
        /// byte and drops any fraction, so 200.7 becomes 200.
        /// </summary>
        public static Rgb SystemColorToColorMineRGB(System.Windows.Media.Color color)
        {
            return new Rgb() { R=color.R,B=color.B,G=color.G};
        }

        public static System.Windows.Media.Color ColorMineRGBToSystemColor(Rgb color)
        {
            // Alpha is forced to 255, so the result is always fully opaque.
            return new System.Windows.Media.Color() { A = 255, R = (byte)color.R, B = (byte)color.B, G = (byte)color.G };
        }


        /// <summary>
        /// Alpha is dropped because CusColor has no alpha channel; converting back gives alpha 255.
        /// </summary>
        public static nordeTia.DynamikLight.Models.CusColor SystemColorToCusColor(System.Windows.Media.Color color)
        {
            return new Models.CusColor() { R= color.R,B=color.B,G=color.G};
        }

        public static System.Windows.Media.Color CusColorToSystemColor(nordeTia.DynamikLight.Models.CusColor color)
        {
            return new System.Windows.Media.Color() { A=255,R=color.R,B=color.B,G=color.G};
        }

        public static MessageBoxResult ShowMessageBox(IWindowManager windowManager, string cusMsg, string errorMsg)
        {
            var msg = "";

            // Either part is skipped when null or empty. Example: cusMsg "Save failed" and
            // errorMsg "disk full" give "Save failed\nDetail：disk full"; both empty give an empty
            // message.
            if (!String.IsNullOrEmpty(cusMsg))
            {
                msg += cusMsg +"\n";
            }
            if (!String.IsNullOrEmpty(errorMsg))
            {
                msg += "Detail：" + errorMsg;
            }


            var ret = MessageBoxResult.None;

            // OnUIThreadSync runs the dialog on the UI thread and waits for it, so ret holds the
            // clicked button when returned, even when called from a worker thread.
            Execute.OnUIThreadSync(() =>
            {
                ret = ViewModels.WindowManagerEx.ShowMessageBoxEx(windowManager, msg, "", MessageBoxButton.OK, MessageBoxImage.None, MessageBoxResult.None, MessageBoxResult.None, Utils.MessageBoxButtonLabels);
            });

            return ret;
        }

        public static MessageBoxResult ShowMessageBox(IWindowManager windowManager, string msg)
        {
            var ret = MessageBoxResult.None;

            Execute.OnUIThreadSync(() =>
            {
                ret = ViewModels.WindowManagerEx.ShowMessageBoxEx(windowManager, msg, "", MessageBoxButton.OK, MessageBoxImage.None, MessageBoxResult.None, MessageBoxResult.None, Utils.MessageBoxButtonLabels);
            });

            return ret;
        }

        public static Dictionary<MessageBoxResult, string> MessageBoxButtonLabels
        {
            get
            {
                // A new dictionary is built on every read from the current Language strings, so
                // the labels follow a language change.
                return new Dictionary<MessageBoxResult, string>
                {
                    {MessageBoxResult.Yes, Language.Normal_BS0005},
                    {MessageBoxResult.No, Language.Normal_BS0006},
                    {MessageBoxResult.OK, Language.Normal_BS0007},
                    {MessageBoxResult.Cancel, Language.Normal_BS0008}
                };
            }
        }

        /// <summary>
        /// 设置当前进程语言
        /// </summary>
        /// <param name="lang">语言缩写（Sim）</param>
        /// <returns>成功返回true，失败返回false</returns>
        public static bool SetProcessLanuage(string lang)
        {
            // Exact, case-sensitive match: only "en" selects en-US, while "EN", null or any other
            // string selects zh-CN.
            if (string.Compare(lang, "en") == 0)
            {
                // Returns the Win32 call's success flag; the out value is discarded.
                return MUI.SetProcessPreferredUILanguages(MUI.MUI_LANGUAGE_NAME, new string[] { "en-US" }, out var _);
            }
            else
            {
                return MUI.SetProcessPreferredUILanguages(MUI.MUI_LANGUAGE_NAME, new string[] { "zh-CN" }, out var _);
            }

        }

        /// <summary>
        /// 设置开机启动
        /// </summary>
        /// <param name="Started">设置或删除属性，true为设置，fasle为删除</param>
        /// <param name="name">改名字下的键值不区分大小写</param>
        /// <param name="path">应用程序的路径</param>
        public static void RunWhenStart(bool Started, string name, string path)

        {
            RegistryKey HKLM = Registry.LocalMachine;
            RegistryKey Run = null;

            // CreateSubKey opens the Run key for writing under HKEY_LOCAL_MACHINE and creates it
            // if needed, so the entry applies to every user; exceptions such as denied access are
            // not caught.
            Run = HKLM.CreateSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run");


            if (Run == null)
            {
                HKLM.Close();
            }
            else
            {
                if (Started == true)
                {
                    Run.SetValue(name, path);

                    Run.Close();
                    HKLM.Close();
                }
                else
                {
                    string[] runs = Run.GetValueNames();
                    if (runs.Length > 0)
                    {
                        // Deletes only an existing value, so removing a name that was never set
                        // does nothing instead of throwing.
                        if (Run.GetValue(name) != null)
                        {
                            Run.DeleteValue(name);
                        }
                    }
                    Run.Close();
                    HKLM.Close();
                }
            }
        }

        public static bool IsRunWhenStart(string name)
        {
            // Also opened with CreateSubKey, so it creates the Run key when it is missing and
            // needs write access just to read. The result is true only when a value with this name
            // exists.
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run"))
            {
                if (key.GetValue(name) != null)
                    return true;
                else
                    return false;
            }

        }

        /// <summary>
        /// Extension method on any object. Example: an object with no public properties serializes
        /// to "{}", whose UTF-8 bytes 7B 7D encode as "e30=".
        /// </summary>
        public static string LightingParamToJsonToBase64String(this object obj)
        {
            string jsonStr = JsonConvert.SerializeObject(obj);

            return System.Convert.ToBase64String(Encoding.UTF8.GetBytes(jsonStr));
        }

        /// <summary>
        /// 获取系统信息
        /// </summary>
        /// <param name="key">要获取的键值</param>
        /// <returns>返回系统信息</returns>
        /// 
        private static string GetSystemInfo(string key)
        {
            // An empty key returns "", while a missing value or any failure returns null, so
            // callers can get either.
            if (string.IsNullOrEmpty(key))
            {
                return "";
            }
            RegistryKey regKey = null;
            try
            {
                // Reads through the 32-bit registry view. If the BIOS subkey is absent, OpenSubKey
                // returns null, GetValue then throws, and the catch turns that into a null result.
                regKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32).OpenSubKey(@"HARDWARE\DESCRIPTION\System\BIOS");
                return regKey.GetValue(key)?.ToString();
            }
            catch (Exception)
            {
            }
            finally
            {
                regKey?.Close();
            }

            return null;
        }

        public static string GetSystemSKU()
        {
            return GetSystemInfo("SystemSKU");
        }
        public static string GetBaseBoardManufacturer()
        {
            return GetSystemInfo("BaseBoardManufacturer");
        }

        /// <summary>
        /// Matches the root-folder task with exactly this name, not every task containing it.
        /// </summary>
        private static System.Text.RegularExpressions.Regex ExactTaskName(string name)
        {
            // Regex.Escape makes characters such as "." or "+" match literally, and the anchors
            // reject partial matches, so "Light" does not match a task named "Light Helper".
            return new System.Text.RegularExpressions.Regex("^" + System.Text.RegularExpressions.Regex.Escape(name) + "$");
        }

        /// <summary>
        /// 创建任务计划开机启动
        /// </summary>
        /// <param name="taskName">计划名</param>
        /// <param name="fileName">应用名</param>
        /// <param name="description">描述</param>
        /// <param name="creater">作者</param>
        public static void AutoStartTaskScheduler(string taskName, string fileName, string description, string creater)
        {
            //输入验证
            if (string.IsNullOrEmpty(taskName) || string.IsNullOrEmpty(fileName))
            {
                // Also thrown for empty strings, with no parameter name given.
                throw new ArgumentNullException();
            }

            //任务名称
            string name = taskName;
            //当前用户
            string user = System.Security.Principal.WindowsIdentity.GetCurrent().Name;
            //描述
            string nodes = description;
            //自启动应用
            string executable = fileName;
            using (TaskService ts = new TaskService())
            {
                // Every same-named task is removed first, so after registration only the new
                // definition remains.
                var tasks = ts.RootFolder.GetTasks(ExactTaskName(name));
                foreach (var t in tasks)
                {
                    //删除已存在的同名计划
                    ts.RootFolder.DeleteTask(t.Name);
                }
                //创建任务
                TaskDefinition td = ts.NewTask();
                //描述
                td.RegistrationInfo.Description = nodes;
                //作者
                td.RegistrationInfo.Author = creater;
                //电池模式下仍启用
                td.Settings.DisallowStartIfOnBatteries = false;
                //开始条件:用户登录时
                td.Triggers.Add(new LogonTrigger() { UserId = user });
                //执行权限:最高权限
                td.Principal.RunLevel = TaskRunLevel.Highest;
                //触发的动作:执行程序
                td.Actions.Add(new ExecAction(executable, null, null));
                // The action runs the file with no arguments and no working directory, and the
                // trigger uses the user who was current when this ran.
                ts.RootFolder.RegisterTaskDefinition(name, td);
            }
        }

        /// <summary>
        /// 判断任务计划是否存在
        /// </summary>
        /// <param name="taskName">任务计划名称</param>
        /// <returns></returns>
        public static bool IsExistTaskScheduler(string taskName)
        {
            //输入验证
            if (string.IsNullOrEmpty(taskName))
            {
                throw new ArgumentNullException();
            }
            //任务名称
            string name = taskName;
            using (TaskService ts = new TaskService())
            {
                // Only the root folder is searched, so a task of the same name in a subfolder is
                // not counted.
                return ts.RootFolder.GetTasks(ExactTaskName(name)).Count > 0;
            }
        }

        /// <summary>
        /// 删除任务计划
        /// </summary>
        /// <param name="taskName">任务计划名称</param>
        public static void DeleteTaskScheduler(string taskName)
        {
            //输入验证
            if (string.IsNullOrEmpty(taskName))
            {
                throw new ArgumentNullException();
            }
            //任务名称
            string name = taskName;
            using (TaskService ts = new TaskService())
            {
                // When no task matches, the loop does nothing and no exception is raised.
                var tasks = ts.RootFolder.GetTasks(ExactTaskName(name));
                foreach (var t in tasks)
                {
                    //删除已存在的同名计划
                    ts.RootFolder.DeleteTask(t.Name);
                }
            }
        }
    }


}
