/*
 * Binds the generic progressive module to UnifiedProgressiveComponent, so activating an apparatus
 * creates that component type through the injected factory. Every dependency passes straight to
 * the base constructor, and the class adds no behavior of its own.
 */
using BB.Slots.Common.Data;
using BB.Slots.Common.Flow.Graph;
using BB.Slots.Common.Flow.Modules.Common.Processors;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.Unified.Services;
using BB.Slots.Common.Info;

namespace BB.Slots.Common.Flow.Modules.PersonalProgressive.Unified.Components
{
    internal class DefaultUnifiedProgressiveModuleComponent : UnifiedProgressiveModuleComponent<UnifiedProgressiveComponent>
    {
        public DefaultUnifiedProgressiveModuleComponent(
            IReelsFlowRegistrator flowRegistrator,
            ISlotFeaturesProvider slotFeaturesProvider,
            IFlowProcessorsRegistrator processorsRegistrator,
            MachineEventsAggregator machineEventsAggregator,
            IUnifiedProgressiveFactory<UnifiedProgressiveComponent> progressiveFactory)
            : base(flowRegistrator, slotFeaturesProvider, processorsRegistrator, machineEventsAggregator, progressiveFactory)
        {
        }
    }
}
