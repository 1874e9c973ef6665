/*
 * Manages the lifetime of the per-apparatus progressive component within the slot flow. It
 * registers the advance, update and reset nodes and a data processor, and once the module is
 * initialized it listens for apparatus activation. Each activation discards the current component.
 * A new one is then created for the activated apparatus through the factory, but only when the
 * PersonalProgressiveV2 module is supported. HasProgressive and Progressive report the current
 * component.
 */
using System;
using BB.Slots.Common.Data;
using BB.Slots.Common.Flow.Graph;
using BB.Slots.Common.Flow.Modules.Common.Components;
using BB.Slots.Common.Flow.Modules.Common.Processors;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.Unified.Nodes;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.Unified.Processors;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.Unified.Services;
using BB.Slots.Common.Info;
using BB.Slots.Common.Networking.Models;
using BB.Slots.Common.Reels;

namespace BB.Slots.Common.Flow.Modules.PersonalProgressive.Unified.Components
{
    internal abstract class UnifiedProgressiveModuleComponent<TComponent> : ModuleComponentBase
        , IUnifiedProgressiveProvider
        where TComponent : LooseSlotComponentBase, IUnifiedProgressive
    {
        private readonly ISlotFeaturesProvider _slotFeaturesProvider;
        private readonly MachineEventsAggregator _machineEventsAggregator;
        private readonly IUnifiedProgressiveFactory<TComponent> _progressiveFactory;

        private TComponent _currentProgressive;

        protected UnifiedProgressiveModuleComponent(IReelsFlowRegistrator flowRegistrator,
            ISlotFeaturesProvider slotFeaturesProvider,
            IFlowProcessorsRegistrator processorsRegistrator,
            MachineEventsAggregator machineEventsAggregator,
            IUnifiedProgressiveFactory<TComponent> progressiveFactory)
            : base(flowRegistrator, processorsRegistrator)
        {
            _slotFeaturesProvider = slotFeaturesProvider;
            _machineEventsAggregator = machineEventsAggregator;
            _progressiveFactory = progressiveFactory;
        }

        /// <summary>
        /// False before the first activation, and after any activation while the module is
        /// unsupported, since AssignProgressive clears the field first.
        /// </summary>
        public bool HasProgressive => _currentProgressive != null;

        public IUnifiedProgressive Progressive => _currentProgressive;

        protected override void RegisterFlow()
        {
            RegisterNode<UnifiedProgressiveAdvanceNode, EmptyNodeResult>(UnifiedProgressiveAdvanceNode.TaskSource);
            RegisterNode<UnifiedProgressiveUpdateNode, EmptyNodeResult>(UnifiedProgressiveUpdateNode.TaskSource);
            RegisterNode<UnifiedProgressiveResetNode, EmptyNodeResult>(UnifiedProgressiveResetNode.TaskSource);
        }

        protected override void RegisterProcessors(IFlowProcessorsRegistrator processorsRegistrator)
        {
            // Appends V2ToUnifiedProgressiveProcessor to the processor chain passed in by the base
            // class.
            processorsRegistrator.AppendProcessor<V2ToUnifiedProgressiveProcessor>();
        }

        protected override void InitializeModule()
        {
            base.InitializeModule();
            // The subscription lasts from module initialization until DisposeModule, which removes
            // it before the base teardown.
            _machineEventsAggregator.ApparatusActivated.Subscribe(AssignProgressive);
        }

        protected override void DisposeModule()
        {
            _machineEventsAggregator.ApparatusActivated.Unsubscribe(AssignProgressive);
            base.DisposeModule();
        }

        /// <summary>
        /// The old component is removed before the support check. Switching to an apparatus while
        /// the module is unsupported therefore leaves no progressive at all, rather than keeping
        /// the previous one.
        /// </summary>
        private void AssignProgressive(IApparatus apparatus)
        {
            if (_currentProgressive != null)
            {
                RemoveController(_currentProgressive, true);
                _currentProgressive = null;
            }

            if (_slotFeaturesProvider.SupportsModule(SlotModule.PersonalProgressiveV2))
            {
                _currentProgressive = _progressiveFactory.CreateAndAddComponent(this, apparatus);
            }
        }
    }
}
