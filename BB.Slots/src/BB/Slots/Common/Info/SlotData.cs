/*
 * Gives a slot read access to its registrations by forwarding to the info provider. The component
 * lists are the registrars' own lists, so entries added after this object is created still show
 * up. It also collects the framework components that have been built, in the order
 * AddBuiltFrameworkComponent is called, and exposes them as a read-only list.
 */
using System;
using System.Collections.Generic;

namespace BB.Slots.Common.Info
{
    internal class SlotData : ISlotData
    {
        public IReadOnlyList<SlotComponentInfo> FrameworkComponentsInfo => _infoProvider.FrameworkComponentsInfo;
        public IReadOnlyList<SlotComponentInfo> LooseComponentsInfo => _infoProvider.LooseComponentsInfo;
        public IReadOnlyList<FrameworkSlotComponentBase> BuiltFrameworkComponents => _builtFrameworkComponents;
        public IEnumerable<ViewRegistrationInfo> ViewsRegistrationInfo => _infoProvider.ViewsRegistrationInfo;
        public IEnumerable<ServiceRegistrationInfo> ServicesRegistrationInfo => _infoProvider.ServiceRegistrationInfo;
        public IEnumerable<Type> StatesRegistrationInfo => _infoProvider.StatesRegistrationInfo;
        private readonly AbstractSlotRegistrationsInfoProvider _infoProvider;
        
        private readonly List<FrameworkSlotComponentBase> _builtFrameworkComponents;

        public SlotData(AbstractSlotRegistrationsInfoProvider infoProvider)
        {
            _infoProvider = infoProvider;
            _builtFrameworkComponents = new List<FrameworkSlotComponentBase>();
        }

        public void AddBuiltFrameworkComponent(FrameworkSlotComponentBase component)
        {
            _builtFrameworkComponents.Add(component);
        }
    }
}
