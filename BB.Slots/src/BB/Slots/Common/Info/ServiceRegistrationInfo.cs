/*
 * Describes one service registration: an implementation type and the service types it is exposed
 * as, starting with the one given to the constructor. As<TInterface> appends another service type
 * to the same instance and returns it so calls can chain; duplicates are not filtered.
 */
using System;
using System.Collections.Generic;

namespace BB.Slots.Common.Info
{
    public class ServiceRegistrationInfo
    {
        public ServiceRegistrationInfo(Type serviceType, Type implementationType)
        {
            _serviceTypes = new List<Type>();
            
            _serviceTypes.Add(serviceType);
            _implementationType = implementationType;
        }

        private readonly List<Type> _serviceTypes;
        private readonly Type _implementationType;

        public IReadOnlyList<Type> ServiceTypes => _serviceTypes;
        public Type ImplementationType => _implementationType;

        public ServiceRegistrationInfo As<TInterface>()
        {
            _serviceTypes.Add(typeof(TInterface));
            return this;
        }
    }
}
