/*
 * Fluent wrapper for a factory-delegate registration. The constructor builds a Delegate-type
 * RegistrationInfo, and every method edits that record in place and returns this for chaining.
 */
using System;
using System.Collections.Generic;

namespace Ioc
{
    internal class DelegateRegistrationInfo :
        IDelegateRegistrationInfo
    {
        public RegistrationInfo RegistrationInfo { get; }

        internal DelegateRegistrationInfo(Type serviceType, Func<IContainer, object> factory)
        {
            RegistrationInfo = new RegistrationInfo(serviceType, factory);
        }

        public IDelegateRegistrationInfo SingleInstance()
        {
            // The reuse methods overwrite one another, so the last call wins. ScopeName is written
            // only by InstancePerMatchingLifetimeScope and is otherwise left as it was.
            RegistrationInfo.Reuse = Reuse.SingleInstance;
            return this;
        }

        public IDelegateRegistrationInfo InstancePerMatchingLifetimeScope(string scopeName)
        {
            RegistrationInfo.Reuse = Reuse.InstancePerMatchingLifetimeScope;
            RegistrationInfo.ScopeName = scopeName;
            return this;
        }

        public IDelegateRegistrationInfo InstancePerLifetimeScope()
        {
            RegistrationInfo.Reuse = Reuse.InstancePerLifetimeScope;
            return this;
        }

        public IDelegateRegistrationInfo Keyed(object key)
        {
            RegistrationInfo.Key = key;
            return this;
        }

        public IDelegateRegistrationInfo ExternallyOwned()
        {
            RegistrationInfo.IsExternallyOwned = true;
            return this;
        }

        public IDelegateRegistrationInfo As(Type interfaceType)
        {
            // The list is created on first use and keeps order and duplicates, so calling
            // As(typeof(IFoo)) twice adds IFoo twice.
            RegistrationInfo.ImplementationTypes =
                RegistrationInfo.ImplementationTypes ?? new List<Type>();
            RegistrationInfo.ImplementationTypes.Add(interfaceType);
            return this;
        }

        public IDelegateRegistrationInfo AsSelf()
        {
            // Here RegistrationType is the typeof(TService) that RegisterDelegate passed in.
            return As(RegistrationInfo.RegistrationType);
        }
    }
}
