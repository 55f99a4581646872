// Part of the project's stand-in for the Stylet MVVM library (not the library itself).
using System;
using System.Windows;
using System.Windows.Threading;
using StyletIoC;

namespace Stylet
{
    /// <summary>What ApplicationLoader hands the application to.</summary>
    public interface IBootstrapper
    {
        void Setup(Application application);
    }

    /// <summary>On the application's Startup: builds the IoC container, then shows TRootViewModel's window.</summary>
    public abstract class Bootstrapper<TRootViewModel> : IBootstrapper where TRootViewModel : class
    {
        private Application application;

        public void Setup(Application application)
        {
            this.application = application;
            application.Startup += (sender, e) => Start();
        }

        /// <summary>Binds IWindowManager, IEventAggregator and IViewManager as singletons; later binds may replace them.</summary>
        protected virtual void ConfigureIoC(IStyletIoCBuilder builder)
        {
            var styletBuilder = (StyletIoCBuilder)builder;
            styletBuilder.BindSingleton<IWindowManager, WindowManager>();
            styletBuilder.BindSingleton<IEventAggregator, EventAggregator>();
            styletBuilder.BindSingleton<IViewManager, ViewManager>();
        }

        /// <summary>Runs once the container is built, before the root view model is made.</summary>
        protected virtual void Configure()
        {
        }

        private void Start()
        {
            Execute.Dispatcher = new WpfDispatcher(application.Dispatcher);

            var builder = new StyletIoCBuilder();
            ConfigureIoC(builder);
            Container container = builder.BuildContainer();
            Xaml.View.ViewManager = container.Get<IViewManager>();

            Configure();

            object root = container.Get(typeof(TRootViewModel));
            container.Get<IWindowManager>().ShowWindow(root);
            if (root is IScreen screen && screen.View is Window window)
                application.MainWindow = window;
        }

        private sealed class WpfDispatcher : IDispatcher
        {
            private readonly Dispatcher dispatcher;

            public WpfDispatcher(Dispatcher dispatcher)
            {
                this.dispatcher = dispatcher;
            }

            public bool IsCurrent => dispatcher.CheckAccess();

            public void Send(Action action) => dispatcher.Invoke(action);
        }
    }
}
