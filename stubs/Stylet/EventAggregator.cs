// Part of the project's stand-in for the Stylet MVVM library (not the library itself).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Stylet
{
    /// <summary>Marker for anything that can be subscribed to an IEventAggregator.</summary>
    public interface IHandle
    {
    }

    public interface IHandle<TMessage> : IHandle
    {
        void Handle(TMessage message);
    }

    public interface IEventAggregator
    {
        void Subscribe(IHandle handler, params string[] channels);

        void Unsubscribe(IHandle handler, params string[] channels);

        /// <summary>Calls Handle on every subscriber that handles the message's type.</summary>
        void Publish(object message, params string[] channels);
    }

    /// <summary>
    /// Holds its subscribers weakly; delivers on the publishing thread. The program uses no
    /// channels, so they are accepted and ignored.
    /// </summary>
    public class EventAggregator : IEventAggregator
    {
        private readonly object gate = new object();
        private readonly List<WeakReference<IHandle>> subscribers = new List<WeakReference<IHandle>>();

        public void Subscribe(IHandle handler, params string[] channels)
        {
            lock (gate)
            {
                if (!subscribers.Exists(s => IsHandler(s, handler)))
                    subscribers.Add(new WeakReference<IHandle>(handler));
            }
        }

        public void Unsubscribe(IHandle handler, params string[] channels)
        {
            lock (gate)
            {
                subscribers.RemoveAll(s => IsHandler(s, handler));
            }
        }

        public void Publish(object message, params string[] channels)
        {
            var receivers = new List<IHandle>();
            lock (gate)
            {
                subscribers.RemoveAll(s => !s.TryGetTarget(out _));
                foreach (WeakReference<IHandle> subscriber in subscribers)
                {
                    if (subscriber.TryGetTarget(out IHandle handler))
                        receivers.Add(handler);
                }
            }

            // Delivered outside the lock, so handlers may subscribe or publish themselves.
            foreach (IHandle handler in receivers)
            {
                foreach (Type handleInterface in handler.GetType().GetInterfaces())
                {
                    if (!handleInterface.IsGenericType || handleInterface.GetGenericTypeDefinition() != typeof(IHandle<>))
                        continue;
                    if (!handleInterface.GetGenericArguments()[0].IsInstanceOfType(message))
                        continue;
                    MethodInfo handle = handleInterface.GetMethod(nameof(IHandle<object>.Handle));
                    handle.Invoke(handler, BindingFlags.DoNotWrapExceptions, null, new[] { message }, null);
                }
            }
        }

        private static bool IsHandler(WeakReference<IHandle> subscriber, IHandle handler)
        {
            return subscriber.TryGetTarget(out IHandle h) && ReferenceEquals(h, handler);
        }
    }
}
