/*
 * Fluent wrapper for a ready-made instance registration. It offers keys, service types and
 * external ownership, but no reuse or parameter steps.
 */
using System;
using System.Collections.Generic;

namespace Ioc
{
    internal class InstanceRegistrationInfo :
        IInstanceRegistrationInfo
    {
        public RegistrationInfo RegistrationInfo { get; }

        internal InstanceRegistrationInfo(Type serviceType, object instance)
        {
            // Because instance is typed as object, this picks the Instance constructor even when
            // instance is null.
            RegistrationInfo = new RegistrationInfo(serviceType, instance);
        }

        public IInstanceRegistrationInfo Keyed(object key)
        {
            RegistrationInfo.Key = key;
            return this;
        }

        public IInstanceRegistrationInfo As(Type interfaceType)
        {
            // The list is created on first use and keeps order and duplicates.
            RegistrationInfo.ImplementationTypes =
                RegistrationInfo.ImplementationTypes ?? new List<Type>();
            RegistrationInfo.ImplementationTypes.Add(interfaceType);
            return this;
        }

        public IInstanceRegistrationInfo AsSelf()
        {
            // Adds RegistrationType, which is the static type given to RegisterInstance.
            return As(RegistrationInfo.RegistrationType);
        }

        public IInstanceRegistrationInfo ExternallyOwned()
        {
            RegistrationInfo.IsExternallyOwned = true;
            return this;
        }
    }
}
