/*
 * Fluent wrapper for a type registration with ResolveType.Resolve. Each method edits the one
 * RegistrationInfo made in the constructor and returns this. Unlike the delegate and instance
 * wrappers, it also offers WithParameter.
 */
using System;
using System.Collections.Generic;

namespace Ioc
{
    internal class ResolveRegistrationInfo : IResolveRegistrationInfo
    {
        public ResolveRegistrationInfo(Type serviceType, bool isGeneric)
        {
            // IsGeneric is true only when the wrapper is created through RegisterGeneric.
            RegistrationInfo = new RegistrationInfo(serviceType) { IsGeneric = isGeneric };
        }

        public RegistrationInfo RegistrationInfo { get; }

        public IResolveRegistrationInfo As(Type interfaceType)
        {
            // The list is created on first use and keeps order and duplicates.
            RegistrationInfo.ImplementationTypes = RegistrationInfo.ImplementationTypes ?? new List<Type>();
            RegistrationInfo.ImplementationTypes.Add(interfaceType);
            return this;
        }

        public IResolveRegistrationInfo AsSelf()
        {
            return As(RegistrationInfo.RegistrationType);
        }

        public IResolveRegistrationInfo Keyed(object key)
        {
            RegistrationInfo.Key = key;
            return this;
        }

        public IResolveRegistrationInfo SingleInstance()
        {
            // The last reuse call wins, and switching away from InstancePerMatchingLifetimeScope
            // leaves ScopeName set.
            RegistrationInfo.Reuse = Reuse.SingleInstance;
            return this;
        }

        public IResolveRegistrationInfo InstancePerMatchingLifetimeScope(string scopeName)
        {
            RegistrationInfo.Reuse = Reuse.InstancePerMatchingLifetimeScope;
            RegistrationInfo.ScopeName = scopeName;
            return this;
        }

        public IResolveRegistrationInfo InstancePerLifetimeScope()
        {
            RegistrationInfo.Reuse = Reuse.InstancePerLifetimeScope;
            return this;
        }

        public IResolveRegistrationInfo ExternallyOwned()
        {
            RegistrationInfo.IsExternallyOwned = true;
            return this;
        }

        public IResolveRegistrationInfo WithParameter(Parameter parameter)
        {
            // Parameters accumulate in call order, so WithParameter(a).WithParameter(b) stores [a,
            // b] and neither replaces the other.
            RegistrationInfo.Parameters = RegistrationInfo.Parameters ?? new List<Parameter>();
            RegistrationInfo.Parameters.Add(parameter);
            return this;
        }
    }
}
