/*
 * Wires the version 1 personal progressive mode into the machine by registering the apply and
 * remove flow nodes and the V1 processor. It also keeps each apparatus's progress view in step
 * with the data repository. The view is filled through an activation event subscription, and once
 * at start for an apparatus that is already active. The subscription is removed on dispose with
 * the same method group, which lets the unsubscribe match the subscribe.
 */
using System;
using BB.Slots.Common.Flow.Graph;
using BB.Slots.Common.Flow.Modules.Common.Components;
using BB.Slots.Common.Flow.Modules.Common.Nodes;
using BB.Slots.Common.Flow.Modules.Common.Processors;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.V1.Nodes;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.V1.Processors;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.V1.Services;
using BB.Slots.Common.Reels;

namespace BB.Slots.Common.Flow.Modules.PersonalProgressive.V1.Components
{
    /// <summary>
    /// Компонент модуля персонального прогрессивного ядра версии 1 - вспомогательного игрового режима, расширяющего основной.
    /// </summary>
    internal class PersonalProgressiveV1ModuleComponent : ModuleComponentBase
    {
        private readonly MachineEventsAggregator _eventsAggregator;
        private readonly IPersonalProgressiveV1DataRepository _dataRepository;
        private readonly IApparatusManager _apparatusManager;

        /// <summary>
        /// Параметризованный конструктор.
        /// </summary>
        public PersonalProgressiveV1ModuleComponent(
            MachineEventsAggregator eventsAggregator,
            IPersonalProgressiveV1DataRepository dataRepository,
            IApparatusManager apparatusManager,
            IReelsFlowRegistrator flowRegistrator,
            IFlowProcessorsRegistrator processorsRegistrator)
            : base(flowRegistrator, processorsRegistrator)
        {
            _eventsAggregator = eventsAggregator;
            _dataRepository = dataRepository;
            _apparatusManager = apparatusManager;
        }

        /// <inheritdoc />
        protected override void InitializeModule()
        {
            // Every later activation refreshes the progress view of the apparatus just activated.
            _eventsAggregator.ApparatusActivated.Subscribe(SetProgress);
        }

        /// <inheritdoc />
        protected override void StartModule()
        {
            // Covers an apparatus that is already active at start, so its view shows progress
            // without waiting for the next activation.
            if (_apparatusManager.IsApparatusActive)
            {
                SetProgress(_apparatusManager.ActiveApparatus);
            }
        }

        /// <inheritdoc />
        protected override void DisposeModule()
        {
            _eventsAggregator.ApparatusActivated.Unsubscribe(SetProgress);
        }

        /// <summary>
        /// Does nothing when the repository has no progress for this apparatus id or the apparatus
        /// has no progressive view, so machines without the mode are left as they are.
        /// </summary>
        private void SetProgress(IApparatus apparatus)
        {
            if (_dataRepository.HasPersonalProgress(apparatus.Id) && apparatus.BackGroup.PersonalProgressiveView != null)
            {
                var progress = _dataRepository.GetPersonalProgress(apparatus.Id);
                apparatus.BackGroup.PersonalProgressiveView.SetProgressValue(progress.CurrentValue, progress.Goal);
            }
        }

        /// <inheritdoc />
        protected override void RegisterFlow()
        {
            // Each node is registered with its static TaskSource, which sets the input it waits
            // for and when it runs.
            RegisterNode<PersonalProgressiveV1ApplyNode, EmptyNodeResult>(PersonalProgressiveV1ApplyNode.TaskSource);
            RegisterNode<PersonalProgressiveV1RemoveNode, EmptyNodeResult>(PersonalProgressiveV1RemoveNode.TaskSource);
        }

        /// <inheritdoc />
        protected override void RegisterProcessors(IFlowProcessorsRegistrator processorsRegistrator)
        {
            processorsRegistrator.AppendProcessor<PersonalProgressiveV1Processor>();
        }
    }
}
