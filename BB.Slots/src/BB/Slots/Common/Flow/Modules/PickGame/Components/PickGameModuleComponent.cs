/*
 * Connects the flow to pick games. It registers StartPickGameNode and six start and restore
 * processors. Launching or restoring dispatches a bubbling start or restore event, then returns a
 * task built from the private PickGameCompleted event. HandleEvent raises PickGameCompleted when a
 * PickGameCompletedEvent arrives, passing on its last response. TaskUtils receives DisposeToken
 * along with the add and remove handlers.
 */
using System;
using System.Threading.Tasks;
using BB;
using BB.Slots.Common.Data;
using BB.Slots.Common.Flow.Graph;
using BB.Slots.Common.Flow.Modules.Common.Components;
using BB.Slots.Common.Flow.Modules.Common.Processors;
using BB.Slots.Common.Flow.Modules.PickGame.Nodes;
using BB.Slots.Common.Flow.Modules.PickGame.Processors;
using BB.Slots.Common.Flow.Modules.PickGame.Services;
using BB.Slots.Features.PickGames.Common;
using BB.Slots.Features.PickGames.Common.Controllers.Events;
using Core;
using Core.Utils;

namespace BB.Slots.Common.Flow.Modules.PickGame.Components
{
    internal class PickGameModuleComponent : ModuleComponentBase, IPickGameLauncher
    {
        private readonly ISlotDataModelsHolder _dataModelsHolder;
        /// <summary>
        /// The empty default delegate means Invoke never meets a null event, even with no
        /// subscribers.
        /// </summary>
        private event Action<PickGameResult> PickGameCompleted = delegate { };

        public PickGameModuleComponent(IReelsFlowRegistrator flowRegistrator, IFlowProcessorsRegistrator processorsRegistrator, ISlotDataModelsHolder dataModelsHolder) :
            base(flowRegistrator, processorsRegistrator)
        {
            _dataModelsHolder = dataModelsHolder;
        }

        protected override void RegisterFlow()
        {
            RegisterNode<StartPickGameNode, EmptyNodeResult>(StartPickGameNode.TaskSource);
        }

        protected override void RegisterProcessors(IFlowProcessorsRegistrator processorsRegistrator)
        {
            // Processors are appended in this order: scatter, wheel bonus, then mini game, each
            // start before its restore.
            processorsRegistrator.AppendProcessor<ScatterGameStartProcessor>();
            processorsRegistrator.AppendProcessor<ScatterGameRestoreProcessor>();
            processorsRegistrator.AppendProcessor<WheelBonusStartProcessor>();
            processorsRegistrator.AppendProcessor<WheelBonusRestoreProcessor>();
            processorsRegistrator.AppendProcessor<MiniGameStartProcessor>();
            processorsRegistrator.AppendProcessor<MiniGameRestoreProcessor>();
        }

        protected override bool HandleEvent(BB.Controllers.IEvent e)
        {
            if (e is PickGameCompletedEvent pickGameCompletedEvent)
            {
                PickGameCompleted.Invoke(new PickGameResult {LastResponse = pickGameCompletedEvent.LastResponse});
                // Returning true marks the completion event as handled, so the base class does not
                // see it.
                return true;
            }

            return base.HandleEvent(e);
        }

        public Task<OperationResult<PickGameResult>> LaunchPickGameAsync(PickGameStartData data)
        {
            DispatchBubblingEvent(new PickGameStartEvent(data));
            return TaskUtils.OperationResultFromEvent<PickGameResult>(a => PickGameCompleted += a, a => PickGameCompleted -= a, DisposeToken);
        }

        public Task<OperationResult<PickGameResult>> RestorePickGameAsync(PickGameRestoreData data)
        {
            // InitAmount is filled from the player state's SpinRoundTotalJackpot before dispatch,
            // so the restore event carries it.
            data.InitAmount = _dataModelsHolder.SlotDataModel.PlayerState.SpinRoundTotalJackpot;
            DispatchBubblingEvent(new PickGameRestoreEvent(data));
            return TaskUtils.OperationResultFromEvent<PickGameResult>(a => PickGameCompleted += a, a => PickGameCompleted -= a, DisposeToken);
        }
    }
}
