// Part of the project's stand-in for the Stylet MVVM library (not the library itself).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace StyletIoC
{
    public interface IStyletIoCBuilder
    {
        IServiceBinding<TService> Bind<TService>();
    }

    /// <summary>
    /// To returns nothing here, so a binding has no InSingletonScope, unlike StyletIoC, whose To
    /// returns a binding on which the scope can be chosen; in this stub only BindSingleton and
    /// ToAbstractFactory make singletons.
    /// </summary>
    public interface IServiceBinding<TService>
    {
        /// <summary>Resolve the service by building TImplementation.</summary>
        void To<TImplementation>() where TImplementation : TService;

        /// <summary>Resolve the (interface) service with an object made at run time whose methods return container-built instances of their return types.</summary>
        void ToAbstractFactory();
    }

    internal sealed class Registration
    {
        public Type Implementation;
        public bool IsFactory;
        public bool IsSingleton;
        public object Instance;
    }

    internal sealed class StyletIoCBuilder : IStyletIoCBuilder
    {
        private readonly Dictionary<Type, Registration> registrations = new Dictionary<Type, Registration>();
        private readonly HashSet<Type> singletonServices = new HashSet<Type>();

        public IServiceBinding<TService> Bind<TService>()
        {
            return new ServiceBinding<TService>(this);
        }

        /// <summary>Binds a framework service: it and any later replacement of it are singletons.</summary>
        public void BindSingleton<TService, TImplementation>() where TImplementation : TService
        {
            singletonServices.Add(typeof(TService));
            Bind<TService>().To<TImplementation>();
        }

        public Container BuildContainer()
        {
            return new Container(registrations);
        }

        private void Add(Type service, Registration registration)
        {
            registration.IsSingleton |= singletonServices.Contains(service);
            // Binding a service a second time replaces its earlier binding here, whereas StyletIoC
            // keeps every binding of a service and its Get then fails when there are several.
            registrations[service] = registration;
        }

        private sealed class ServiceBinding<TService> : IServiceBinding<TService>
        {
            private readonly StyletIoCBuilder builder;

            public ServiceBinding(StyletIoCBuilder builder)
            {
                this.builder = builder;
            }

            public void To<TImplementation>() where TImplementation : TService
            {
                builder.Add(typeof(TService), new Registration { Implementation = typeof(TImplementation) });
            }

            public void ToAbstractFactory()
            {
                if (!typeof(TService).IsInterface)
                    throw new InvalidOperationException($"ToAbstractFactory needs an interface, not {typeof(TService).FullName}.");
                builder.Add(typeof(TService), new Registration { IsFactory = true, IsSingleton = true });
            }
        }
    }

    /// <summary>Resolves bound services, and builds unbound concrete classes by constructor injection.</summary>
    internal sealed class Container
    {
        private readonly Dictionary<Type, Registration> registrations;

        public Container(Dictionary<Type, Registration> registrations)
        {
            this.registrations = new Dictionary<Type, Registration>(registrations);
        }

        public T Get<T>()
        {
            return (T)Get(typeof(T));
        }

        public object Get(Type type)
        {
            if (!registrations.TryGetValue(type, out Registration registration))
            {
                if (!IsBuildable(type))
                    throw new InvalidOperationException($"StyletIoC cannot resolve {type.FullName}: it is not bound and is not a concrete class.");
                return Build(type);
            }

            if (!registration.IsSingleton)
                return Create(type, registration);
            lock (registration)
            {
                return registration.Instance ??= Create(type, registration);
            }
        }

        private object Create(Type service, Registration registration)
        {
            if (!registration.IsFactory)
                return Build(registration.Implementation);
            object factory = DispatchProxy.Create(service, typeof(AbstractFactoryProxy));
            ((AbstractFactoryProxy)factory).Container = this;
            return factory;
        }

        /// <summary>Uses the public constructor with the most parameters that can all be resolved.</summary>
        private object Build(Type type)
        {
            ConstructorInfo constructor = type.GetConstructors()
                .OrderByDescending(c => c.GetParameters().Length)
                .FirstOrDefault(c => c.GetParameters().All(p => CanResolve(p.ParameterType, new HashSet<Type> { type })));
            if (constructor == null)
                throw new InvalidOperationException($"StyletIoC cannot build {type.FullName}: no public constructor whose parameters can all be resolved.");

            object[] arguments = constructor.GetParameters().Select(p => Get(p.ParameterType)).ToArray();
            return constructor.Invoke(BindingFlags.DoNotWrapExceptions, null, arguments, null);
        }

        private bool CanResolve(Type type, HashSet<Type> building)
        {
            if (registrations.ContainsKey(type))
                return true;
            if (!IsBuildable(type) || !building.Add(type))
                return false;
            bool result = type.GetConstructors().Any(c => c.GetParameters().All(p => CanResolve(p.ParameterType, building)));
            building.Remove(type);
            return result;
        }

        private static bool IsBuildable(Type type)
        {
            return type.IsClass && !type.IsAbstract && !type.IsArray && !type.ContainsGenericParameters
                && type != typeof(string) && !typeof(Delegate).IsAssignableFrom(type);
        }
    }

    /// <summary>Base of the run-time factory implementations made by ToAbstractFactory.</summary>
    internal class AbstractFactoryProxy : DispatchProxy
    {
        internal Container Container;

        protected override object Invoke(MethodInfo targetMethod, object[] args)
        {
            return Container.Get(targetMethod.ReturnType);
        }
    }
}
