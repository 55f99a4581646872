/*
 * Sets up process-wide exception reporting, then lets only one copy of the program run by holding
 * a named mutex. A later copy finds the mutex, asks the running copy over Pipe to show its window,
 * and shuts down. The first copy keeps the mutex for its whole life and starts a background
 * listener that turns each "ActiveMainWindow" message into a change of ShellViewModel flags on the
 * UI thread.
 */
using nordeTia.DynamikLight.Utils;
using nordeTia.DynamikLight.ViewModels;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;

namespace nordeTia.DynamikLight
{
    /// <summary>
    /// App.xaml 的交互逻辑
    /// </summary>
    public partial class App : Application
    {
        private const string mutexName = "A0A5C4C0-E664-45BF-9D29-2FEEDA36E37E";
        private Mutex mutex;
        public ShellViewModel ShellViewModel;

        protected override void OnStartup(StartupEventArgs e)
        {
            this.DispatcherUnhandledException += DispatcherUnhandledExceptionEvent;
            TaskScheduler.UnobservedTaskException += TaskScheduler_UnobservedTaskException;
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;

            // The working directory is set to the executable's folder, so relative paths resolve
            // there however the program was launched.
            System.IO.Directory.SetCurrentDirectory(System.Windows.Forms.Application.StartupPath);

            // TryOpenExisting leaves mutex null when no other process holds the name, and that is
            // the only case that goes on to start the app.
            Mutex.TryOpenExisting(mutexName, out mutex);
            if (mutex != null)
            {
                try
                {
                    // If the send throws, the user sees a message box instead, and this copy shuts
                    // down either way.
                    Pipe.SendData("ActiveMainWindow");
                }
                catch (Exception)
                {
                    MessageBox.Show("Program is already running.");
                }
                Application.Current.Shutdown();
                // The return skips base.OnStartup and the listener, so a second copy never starts
                // its own UI.
                return;
            }
            // Owned by this process for its whole life. The field keeps it reachable, so the name
            // stays taken. A copy started at the same moment may create it first: this one quits.
            mutex = new Mutex(true, mutexName, out bool createdNew);
            if (!createdNew)
            {
                Application.Current.Shutdown();
                return;
            }
            // WaitData runs on a thread-pool thread, and the callback uses Dispatcher.Invoke so
            // the view-model is only changed on the UI thread.
            Task.Run(() =>
            {
                Pipe.WaitData((x) =>
                {
                    if (x == "ActiveMainWindow")
                    {
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            // A message that arrives before the main window or ShellViewModel
                            // exists is dropped.
                            if (Application.Current.MainWindow != null)
                            {
                                if (ShellViewModel != null)
                                {
                                    ShellViewModel.IsShow = true;
                                    ShellViewModel.IsShowNotify = true;
                                }
                            }
                        });
                    }
                });
            });

            base.OnStartup(e);
        }


        private void DispatcherUnhandledExceptionEvent(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            // Marking the exception handled keeps the app running after a UI-thread error.
            e.Handled = true;
            MessageBox.Show("UI:" + e.Exception.Message + "\n" + e.Exception.StackTrace);
        }

        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            var str = new System.Text.StringBuilder();

            // When IsTerminating is true, the process ends after this handler, so the text starts
            // with a warning line.
            if (e.IsTerminating)
                str.Append("程序发生致命错误，将终止，请联系运营商！\n");

            str.Append("捕获未处理异常：");

            // ExceptionObject need not be an Exception; any other object is appended by its
            // ToString.
            if (e.ExceptionObject is Exception)
                str.Append(((Exception)e.ExceptionObject).Message);
            else
                str.Append(e.ExceptionObject);

            MessageBox.Show(str.ToString());
        }

        private void TaskScheduler_UnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs e)
        {
            MessageBox.Show("TASK:" + e.Exception.Message + "\n" + e.Exception.StackTrace);
            // SetObserved stops the runtime's unobserved-task policy from treating this exception
            // as unhandled.
            e.SetObserved();
        }
    }
}
