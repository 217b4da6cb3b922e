using System;
using System.Collections.Generic;

namespace HitMasters3D.Service
{
    /// <summary>
    /// The game's service registry: one service per type, registered by the boot code.
    /// </summary>
    public static class Context
    {
        private static readonly Dictionary<Type, object> _services = new Dictionary<Type, object>();

        public static void Register<T>(T service)
        {
            _services[typeof(T)] = service;
        }

        /// <summary>
        /// Returns the default (null) when no service of this type is registered.
        /// </summary>
        public static T GetService<T>()
        {
            return _services.TryGetValue(typeof(T), out var service) ? (T)service : default;
        }
    }
}
