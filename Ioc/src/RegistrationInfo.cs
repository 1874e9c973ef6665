/*
 * Mutable record of one registration. The constructor overload that is called fixes ResolveType
 * and decides which of Instance or Delegate is set. The other fields are filled in later by the
 * fluent wrappers.
 */
using System;
using System.Collections.Generic;

namespace Ioc
{
    public class RegistrationInfo
    {
        public readonly ResolveType ResolveType;
        public readonly Type RegistrationType;
        public readonly Func<IContainer, object> Delegate;
        public readonly object Instance;
        public List<Type> ImplementationTypes;
        public Reuse Reuse;
        public string ScopeName;
        public bool IsExternallyOwned;
        public object Key;
        public List<Parameter> Parameters;
        public bool IsGeneric;

        internal RegistrationInfo(Type type)
        {
            // The other constructors chain here first and then overwrite ResolveType, which a
            // readonly field allows inside constructors.
            ResolveType = ResolveType.Resolve;
            RegistrationType = type;
        }

        /// <summary>
        /// Overload choice follows the argument's static type. A literal null binds to the more
        /// specific Func overload, while an object-typed null binds here.
        /// </summary>
        internal RegistrationInfo(Type type, object instance)
        : this(type)
        {
            ResolveType = ResolveType.Instance;
            Instance = instance;
            Delegate = null;
        }

        internal RegistrationInfo(Type type, Func<IContainer, object> func)
            : this(type)
        {
            ResolveType = ResolveType.Delegate;
            Instance = null;
            Delegate = func;
        }
    }

    public enum ResolveType
    {
        Instance,
        Delegate,
        Resolve
    }

    public enum Reuse
    {
        None,
        SingleInstance,
        InstancePerLifetimeScope,
        InstancePerMatchingLifetimeScope
    }
}
