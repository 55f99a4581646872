// Part of the project's stand-in for the Stylet MVVM library (not the library itself).
using System;

namespace Stylet
{
    /// <summary>The UI thread, as Execute sees it. The Bootstrapper sets one wrapping the WPF dispatcher.</summary>
    public interface IDispatcher
    {
        bool IsCurrent { get; }

        void Send(Action action);
    }

    public static class Execute
    {
        /// <summary>Null means "no UI thread": actions run inline.</summary>
        public static IDispatcher Dispatcher { get; set; }

        /// <summary>Runs the action on the UI thread and waits for it to finish.</summary>
        public static void OnUIThreadSync(Action action)
        {
            IDispatcher dispatcher = Dispatcher;
            if (dispatcher == null || dispatcher.IsCurrent)
                action();
            else
                dispatcher.Send(action);
        }
    }
}
