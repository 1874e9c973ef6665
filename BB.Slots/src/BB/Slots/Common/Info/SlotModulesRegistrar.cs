/*
 * Builds the list of module registrators that composers add, remove or swap before the list is
 * read through Modules.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Slots.Common.Flow.Modules.Common.Info;

namespace BB.Slots.Common.Info
{
    /// <summary>
    /// Collects slot modules registration infos from <see cref="ISlotComponentRegistrarComposer"/>
    /// </summary>
    internal class SlotModulesRegistrar
    {
        private readonly List<IModuleRegistrator> _registeredModules = new List<IModuleRegistrator>();

        public IEnumerable<IModuleRegistrator> Modules => _registeredModules;

        /// <summary>
        /// Creates a new instance on each call, so registering the same type twice leaves two
        /// entries.
        /// </summary>
        public void RegisterModule<TInfo>()
            where TInfo : IModuleRegistrator, new()
        {
            _registeredModules.Add(new TInfo());
        }

        /// <summary>
        /// Removes every TOld match, then appends TNew at the end of the list, so the replacement
        /// does not keep the old entry's position.
        /// </summary>
        public void ReplaceModule<TOld, TNew>()
            where TOld : IModuleRegistrator
            where TNew : IModuleRegistrator, new()
        {
            UnregisterModule<TOld>(); 
            RegisterModule<TNew>();
        }

        /// <summary>
        /// The is test also removes registrators that derive from TModule or implement it.
        /// </summary>
        public void UnregisterModule<TModule>() where TModule : IModuleRegistrator
        {
            _registeredModules.RemoveAll(r => r is TModule);
        }
    }
}
