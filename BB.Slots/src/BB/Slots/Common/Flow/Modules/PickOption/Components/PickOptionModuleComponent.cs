/*
 * Module component that registers the pick-option flow node and processor and launches pick-option
 * rounds. On module start it looks in the current flow data for PickOptionData and launches at
 * once if some is found. PickOptionNode reaches the same LaunchAsync through IPickOptionLauncher.
 * A launch creates a PickOptionGameComponent child for the PickFreeSpins module and waits for it.
 * If the child completed and this controller is still alive, it tries to compose a bonus-spins
 * start event from the current flow data and sends that event to the slot state machine.
 */
using System;
using System.Threading.Tasks;
using BB.Commands;
using BB.Slots.Common.Data;
using BB.Slots.Common.Flow.Graph;
using BB.Slots.Common.Flow.Modules.BonusSpin.Events;
using BB.Slots.Common.Flow.Modules.BonusSpin.Info;
using BB.Slots.Common.Flow.Modules.Common.Components;
using BB.Slots.Common.Flow.Modules.Common.Processors;
using BB.Slots.Common.Flow.Modules.PickOption.Data;
using BB.Slots.Common.Flow.Modules.PickOption.Nodes;
using BB.Slots.Common.Flow.Modules.PickOption.Processors;
using BB.Slots.Common.Flow.Modules.PickOption.Services;
using BB.Slots.Common.Flow.StateMachine;
using BB.Slots.Common.Info;
using Ioc;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Flow.Modules.PickOption.Components
{
    internal class PickOptionModuleComponent : ModuleComponentBase, IPickOptionLauncher
    {
        private readonly ICreateControllerCommand _controllerCommand;
        private readonly ISlotDataModelsHolder _dataModelsHolder;
        private readonly ISlotStateMachine _slotStateMachine;

        public PickOptionModuleComponent(IReelsFlowRegistrator flowRegistrator, IFlowProcessorsRegistrator processorsRegistrator,
            ICreateControllerCommand controllerCommand, ISlotDataModelsHolder dataModelsHolder, ISlotStateMachine slotStateMachine) : base(flowRegistrator, processorsRegistrator)
        {
            _controllerCommand = controllerCommand;
            _dataModelsHolder = dataModelsHolder;
            _slotStateMachine = slotStateMachine;
        }

        protected override async void StartModule()
        {
            base.StartModule();

            // With no current flow data there is nothing to launch, so start ends after the base
            // work.
            if (_dataModelsHolder.CurrentFlowData == null)
            {
                return;
            }

            var data = _dataModelsHolder.CurrentFlowData.GetFirstOfTypeOrDefault<PickOptionData>();

            if (data != null)
            {
                await LaunchAsync(data);
            }
        }

        protected override void RegisterFlow()
        {
            RegisterNode<PickOptionNode, EmptyNodeResult>(PickOptionNode.TaskSource);
        }

        protected override void RegisterProcessors(IFlowProcessorsRegistrator processorsRegistrator)
        {
            processorsRegistrator.AppendProcessor<PickOptionProcessor>();
        }

        public async Task LaunchAsync(PickOptionData data)
        {
            // The module id is fixed to PickFreeSpins whatever the data holds; the game component
            // sends it with its reveal request.
            var parameters = new PickOptionParams(Networking.Models.SlotModule.PickFreeSpins, data);
            
            var operation = await _controllerCommand.CreateAndAddControllerAsync<PickOptionGameComponent, PickOptionParams, Unit>
                (
                    this,
                    parameters,
                    viewContext: ViewContext
                );

            if (operation.IsCompleted && IsControllerAlive)
            {
                // The event is composed from the holder's current flow data, not from the pick
                // itself; if composing fails, no event is sent and the launch simply ends.
                if (DefaultSlotEventsComposer.TryComposeBonusSpinsStart(_dataModelsHolder.CurrentFlowData, false, true, out StartBonusSpinsEvent @event))
                {
                    await _slotStateMachine.SendEventAsync(@event);
                }
            }
        }
    }
}
