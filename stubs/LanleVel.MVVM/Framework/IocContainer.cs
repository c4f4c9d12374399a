// Stand-in for the maker's MVVM library (LanleVel.MVVM.Framework): maps a service interface to the
// one instance the program registered for it at start.
using System;
using System.Collections.Generic;

namespace LanleVel.MVVM.Framework
{
    public static class IocContainer
    {
        private static readonly Dictionary<Type, Func<object>> factories = new Dictionary<Type, Func<object>>();
        private static readonly Dictionary<Type, object> instances = new Dictionary<Type, object>();

        public static void Register<TService, TImplementation>() where TImplementation : TService, new()
        {
            lock (factories)
            {
                factories[typeof(TService)] = () => new TImplementation();
                instances.Remove(typeof(TService));
            }
        }

        public static T Resolve<T>()
        {
            lock (factories)
            {
                if (!instances.TryGetValue(typeof(T), out object instance))
                {
                    if (!factories.TryGetValue(typeof(T), out Func<object> factory))
                        throw new InvalidOperationException(typeof(T).Name + " is not registered.");
                    instance = factory();
                    instances[typeof(T)] = instance;
                }
                return (T)instance;
            }
        }
    }
}
