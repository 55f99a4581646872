// Part of the project's stand-in for the Stylet MVVM library (not the library itself).
using System;
using System.Collections.Generic;
using System.Linq;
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
        /// <summary>Subscribes to the given channels, or to the default channel when none is given.</summary>
        void Subscribe(IHandle handler, params string[] channels);

        /// <summary>Leaves the given channels, or all of them when none is given.</summary>
        void Unsubscribe(IHandle handler, params string[] channels);

        /// <summary>Calls Handle on every subscriber of these channels (default channel when none) that handles the message's type.</summary>
        void Publish(object message, params string[] channels);
    }

    /// <summary>Holds its subscribers weakly; delivers on the publishing thread.</summary>
    public class EventAggregator : IEventAggregator
    {
        private const string DefaultChannel = "DefaultChannel";

        private sealed class Subscriber
        {
            public WeakReference<IHandle> Handler;
            public HashSet<string> Channels = new HashSet<string>();
        }

        private readonly object gate = new object();
        private readonly List<Subscriber> subscribers = new List<Subscriber>();

        public void Subscribe(IHandle handler, params string[] channels)
        {
            lock (gate)
            {
                Subscriber subscriber = Find(handler);
                if (subscriber == null)
                {
                    subscriber = new Subscriber { Handler = new WeakReference<IHandle>(handler) };
                    subscribers.Add(subscriber);
                }
                subscriber.Channels.UnionWith(ChannelsOrDefault(channels));
            }
        }

        public void Unsubscribe(IHandle handler, params string[] channels)
        {
            lock (gate)
            {
                Subscriber subscriber = Find(handler);
                if (subscriber == null)
                    return;
                if (channels == null || channels.Length == 0)
                    subscriber.Channels.Clear();
                else
                    subscriber.Channels.ExceptWith(channels);
                if (subscriber.Channels.Count == 0)
                    subscribers.Remove(subscriber);
            }
        }

        public void Publish(object message, params string[] channels)
        {
            string[] targetChannels = ChannelsOrDefault(channels);
            var receivers = new List<IHandle>();
            lock (gate)
            {
                subscribers.RemoveAll(s => !s.Handler.TryGetTarget(out _));
                foreach (Subscriber subscriber in subscribers)
                {
                    if (subscriber.Handler.TryGetTarget(out IHandle handler) && subscriber.Channels.Overlaps(targetChannels))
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

        private Subscriber Find(IHandle handler)
        {
            return subscribers.FirstOrDefault(s => s.Handler.TryGetTarget(out IHandle h) && ReferenceEquals(h, handler));
        }

        private static string[] ChannelsOrDefault(string[] channels)
        {
            return channels == null || channels.Length == 0 ? new[] { DefaultChannel } : channels;
        }
    }
}
