// Part of the project's stand-in for the Stylet MVVM library (not the library itself).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;

namespace Stylet
{
    /// <summary>
    /// Stylet's IWindowManager also declares ShowMessageBox, which this stub does not have.
    /// </summary>
    public interface IWindowManager
    {
        /// <summary>Shows the model's window, or activates it if it is still open.</summary>
        void ShowWindow(object viewModel);

        /// <summary>Shows the model's window modally, owned by the active window, and returns its DialogResult.</summary>
        bool? ShowDialog(object viewModel);
    }

    public class WindowManager : IWindowManager
    {
        private readonly IViewManager viewManager;
        private readonly Dictionary<object, WindowOwner> openWindows = new Dictionary<object, WindowOwner>(ReferenceEqualityComparer.Instance);

        public WindowManager(IViewManager viewManager)
        {
            this.viewManager = viewManager;
        }

        public void ShowWindow(object viewModel)
        {
            if (openWindows.TryGetValue(viewModel, out WindowOwner open))
            {
                open.Window.Activate();
                return;
            }
            CreateWindow(viewModel, false).Show();
        }

        public bool? ShowDialog(object viewModel)
        {
            Window window = CreateWindow(viewModel, true);
            Window active = Application.Current?.Windows.OfType<Window>().FirstOrDefault(w => w.IsActive && w != window);
            if (active != null)
                window.Owner = active;
            return window.ShowDialog();
        }

        private Window CreateWindow(object viewModel, bool isDialog)
        {
            UIElement view = viewManager.CreateAndBindViewForModelIfNecessary(viewModel);
            if (!(view is Window window))
                throw new InvalidOperationException($"The view for {viewModel.GetType().FullName} is a {view.GetType().FullName}; a window needs a view derived from Window.");

            if (string.IsNullOrEmpty(window.Title) && !BindingOperations.IsDataBound(window, Window.TitleProperty))
                window.SetBinding(Window.TitleProperty, new Binding(nameof(IScreen.DisplayName)) { Source = viewModel });

            var owner = new WindowOwner(this, window, viewModel, isDialog);
            openWindows[viewModel] = owner;
            if (viewModel is IScreen screen)
                screen.Parent = owner;
            return window;
        }

        /// <summary>Ties one window to its model's lifecycle and closes it on RequestClose.</summary>
        private sealed class WindowOwner : IScreenOwner
        {
            private readonly WindowManager manager;
            private readonly object viewModel;
            private readonly bool isDialog;
            private bool closeConfirmed;
            private bool closed;

            public WindowOwner(WindowManager manager, Window window, object viewModel, bool isDialog)
            {
                this.manager = manager;
                this.viewModel = viewModel;
                this.isDialog = isDialog;
                Window = window;
                window.Activated += (sender, e) => (viewModel as IScreenState)?.Activate();
                window.Deactivated += (sender, e) => (viewModel as IScreenState)?.Deactivate();
                window.Closing += OnClosing;
                window.Closed += OnClosed;
            }

            public Window Window { get; }

            public async void CloseItem(IScreen item, bool? dialogResult)
            {
                if (closed || !ReferenceEquals(item, viewModel))
                    return;
                if (!await item.CanCloseAsync() || closed)
                    return;
                closeConfirmed = true;
                if (isDialog && dialogResult != null)
                    Window.DialogResult = dialogResult;
                else
                    Window.Close();
            }

            private async void OnClosing(object sender, CancelEventArgs e)
            {
                if (closeConfirmed || !(viewModel is IScreen screen))
                    return;

                Task<bool> canClose = screen.CanCloseAsync();
                if (canClose.IsCompleted)
                {
                    // Answered at once: decide this close right here.
                    e.Cancel = !canClose.GetAwaiter().GetResult();
                    return;
                }

                // Not answered yet: keep the window, and close it for real once the screen agrees.
                e.Cancel = true;
                if (await canClose && !closed)
                {
                    closeConfirmed = true;
                    Window.Close();
                }
            }

            private void OnClosed(object sender, EventArgs e)
            {
                closed = true;
                manager.openWindows.Remove(viewModel);
                (viewModel as IScreenState)?.Close();
                if (viewModel is IScreen screen && ReferenceEquals(screen.Parent, this))
                    screen.Parent = null;
                // A closed window cannot be shown again, so the next ShowWindow builds a new view.
                (viewModel as IScreenState)?.AttachView(null);
            }
        }
    }
}
