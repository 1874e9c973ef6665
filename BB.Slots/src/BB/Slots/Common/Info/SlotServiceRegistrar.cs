/*
 * Collects service registrations as ServiceRegistrationInfo records in the order they are added;
 * composers can add, remove or swap them before Registrations is read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Assets;
using Ioc;
using PackageAttributes;

namespace BB.Slots.Common.Info
{
    /// <summary>
    /// Collects slot services registration infos from <see cref="ISlotComponentRegistrarComposer"/>
    /// </summary>
    public class SlotServiceRegistrar
    {
        private readonly List<ServiceRegistrationInfo> _registeredTypes = new List<ServiceRegistrationInfo>();

        public IEnumerable<ServiceRegistrationInfo> Registrations => _registeredTypes;

        /// <summary>
        /// Returns the new record, so the caller can keep configuring it after it has been stored;
        /// the same pair registered twice gives two records.
        /// </summary>
        public virtual ServiceRegistrationInfo RegisterService<TInterface, TClass>()
            where TClass : class, TInterface
        {
            var info = new ServiceRegistrationInfo(typeof(TInterface), typeof(TClass));
            _registeredTypes.Add(info);

            return info;
        }

        /// <summary>
        /// Removes every record whose ServiceTypes include TInterface, whatever its implementation
        /// type.
        /// </summary>
        public void UnregisterAll<TInterface>()
        {
            _registeredTypes.RemoveAll(r => r.ServiceTypes.Contains(typeof(TInterface)));
        }

        /// <summary>
        /// Matches on the exact implementation type only; subclasses of TClass are kept.
        /// </summary>
        public void UnregisterService<TClass>()
        {
            _registeredTypes.RemoveAll(r => r.ImplementationType == typeof(TClass));
        }
        
        /// <summary>
        /// TNew is added even if no TOld record existed, and it goes at the end of the list.
        /// </summary>
        public ServiceRegistrationInfo ReplaceService<TInterface, TOld, TNew>()
            where TOld : class, TInterface
            where TNew : class, TInterface
        {
            UnregisterService<TOld>(); 
            return RegisterService<TInterface, TNew>();
        }
    }
}
