/*
 * Holds a slot's registration info for framework and loose components, views, services and state
 * types. It also keeps a separate list of built framework components, which has an add method.
 */
using System;
using System.Collections.Generic;

namespace BB.Slots.Common.Info
{
    public interface ISlotData
    {
        IReadOnlyList<SlotComponentInfo> FrameworkComponentsInfo { get; }
        IReadOnlyList<SlotComponentInfo> LooseComponentsInfo { get; }
        IReadOnlyList<FrameworkSlotComponentBase> BuiltFrameworkComponents { get; }
        IEnumerable<ViewRegistrationInfo> ViewsRegistrationInfo { get; }
        IEnumerable<ServiceRegistrationInfo> ServicesRegistrationInfo { get; }
        IEnumerable<Type> StatesRegistrationInfo { get; }

        void AddBuiltFrameworkComponent(FrameworkSlotComponentBase component);
    }
}
