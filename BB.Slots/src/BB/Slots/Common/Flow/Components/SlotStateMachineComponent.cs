/*
 * Drives the slot state machine: it is configured on initialize, started once with an opening
 * event on start, and stopped on dispose. The opening event is built from the flow data already
 * held by the data models holder. The restored data is tried in a fixed order: big win wheels,
 * then pick game, then bonus spins, with regular spins as the fallback.
 */
using BB.Slots.Common.Data;
using BB.Slots.Common.Flow.Modules.BigWinWheels.Events;
using BB.Slots.Common.Flow.Modules.BonusSpin.Events;
using BB.Slots.Common.Flow.Modules.PickGame.Events;
using BB.Slots.Common.Flow.StateMachine;
using BB.Slots.Common.Flow.StateMachine.Common;
using BB.Slots.Common.Flow.StateMachine.States;
using BB.Slots.Common.Info;
using BB.Utils;
using Core.Utils;

namespace BB.Slots.Common.Flow.Components
{
    internal class SlotStateMachineComponent : FrameworkSlotComponentBase
    {
        private readonly ISlotStateMachine _stateMachine;
        private readonly ISlotStatesProvider _slotStatesProvider;
        private readonly ISlotStateMachineConfigurator _stateMachineConfigurator;
        private readonly ISlotDataModelsHolder _dataModelsHolder;

        public SlotStateMachineComponent(
            ISlotStateMachine stateMachine,
            ISlotStatesProvider slotStatesProvider,
            ISlotStateMachineConfigurator stateMachineConfigurator,
            ISlotDataModelsHolder dataModelsHolder)
        {
            _stateMachine = stateMachine;
            _slotStatesProvider = slotStatesProvider;
            _stateMachineConfigurator = stateMachineConfigurator;
            _dataModelsHolder = dataModelsHolder;
        }

        protected override void OnInitialize()
        {
            // Configuration runs on initialize, before OnStart starts the machine and sends it
            // events.
            _stateMachineConfigurator.Configure(_stateMachine, _slotStatesProvider);
        }

        protected override void OnStart()
        {
            // Starting only once keeps a restart from sending a second opening event.
            if (_stateMachine.IsStarted)
                return;

            _stateMachine.DoStart();
            ProcessInitialData();
        }

        protected override void OnDispose()
        {
            _stateMachine.DoStop();
        }

        /// <summary>
        /// The first composer that succeeds decides the event. Data that could start both a pick
        /// game and bonus spins therefore starts the pick game.
        /// </summary>
        private void ProcessInitialData()
        {
            if (!_dataModelsHolder.CurrentFlowData.IsNullOrEmpty())
            {
                var currentData = _dataModelsHolder.CurrentFlowData;

                if (DefaultSlotEventsComposer.TryComposeBigWinWheelsRestore(currentData, out IStartBigWinWheelsEvent startBigWinWheelsEvent))
                {
                    _stateMachine.SendEvent(startBigWinWheelsEvent);
                }
                else if (DefaultSlotEventsComposer.TryComposePickGameRestore(currentData, out IStartPickGameEvent startPickGameEvent))
                {
                    _stateMachine.SendEvent(startPickGameEvent);
                }
                else if (DefaultSlotEventsComposer.TryComposeBonusSpinsStart(
                    currentData,
                    true,
                    true,
                    out StartBonusSpinsEvent eventData))
                {
                    _stateMachine.SendEvent(eventData);
                }
                else
                {
                    _stateMachine.SendEvent(DefaultSlotEventsComposer.ComposeRegularSpinsEvent(currentData));
                }
            }
            else
            {
                // With no flow data, regular spins start from an empty array rather than a null
                // one.
                _stateMachine.SendEvent(DefaultSlotEventsComposer.ComposeRegularSpinsEvent(Array<Flow.Modules.Common.Processors.IFlowProcessorData>.Empty));
            }
        }
    }
}
