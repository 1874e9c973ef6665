/*
 * Registers the start-wheels flow node and two spin-result processors, and serves as the launcher
 * that the big win wheels state awaits. A launch or restore call dispatches a bubbling start or
 * restore event, then returns a task built from the private completion event. HandleEvent raises
 * that completion event when a BigWinWheelsCompletedEvent reaches this component. The task's
 * result is the SpinResultModel carried by that event, so both launch methods depend on the same
 * completion path.
 */
using System;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Slots.Common.Flow.Graph;
using BB.Slots.Common.Flow.Modules.BigWinWheels.Nodes;
using BB.Slots.Common.Flow.Modules.BigWinWheels.Processors;
using BB.Slots.Common.Flow.Modules.Common.Components;
using BB.Slots.Common.Flow.Modules.Common.Processors;
using BB.Slots.Common.Networking.Models.SpinResult;
using BB.Slots.Features.BigWinWheels.Controllers.Events;
using Core;
using Core.Utils;
using BB.Slots.Common.Flow.Modules.BigWinWheels.Data;
using BB.Slots.Features.BigWinWheels.Controllers;
using BB.Slots.Common.Flow.Modules.BigWinWheels.Services;

namespace BB.Slots.Common.Flow.Modules.BigWinWheels.Components
{
    internal class BigWinWheelsModuleComponent : ModuleComponentBase, IBigWinWheelsLauncher
    {
        public BigWinWheelsModuleComponent(IReelsFlowRegistrator flowRegistrator, IFlowProcessorsRegistrator processorsRegistrator) : 
            base(flowRegistrator, processorsRegistrator)
        {
        }

        protected override void RegisterFlow()
        {
            // The node is only wired in here; whether it runs for a given spin is decided by the
            // predicate inside its TaskSource.
            RegisterNode<StartBigWinWheelsNode, EmptyNodeResult>(StartBigWinWheelsNode.TaskSource);
        }

        protected override void RegisterProcessors(IFlowProcessorsRegistrator processorsRegistrator)
        {
            // Each processor turns a spin result into its own data type or into empty data: one
            // reads the popup action, the other the wheels frame.
            processorsRegistrator.AppendProcessor<BigWinWheelsStartProcessor>();
            processorsRegistrator.AppendProcessor<BigWinWheelsRestoreProcessor>();
        }

        protected override bool HandleEvent(IEvent e)
        {
            // The completion event is consumed here and returns true, so it never reaches the base
            // handler; every other event falls through.
            if (e is BigWinWheelsCompletedEvent evt)
            {
                BigWinWheelsCompleted?.Invoke(evt.WheelsResponse);
                return true;
            }

            return base.HandleEvent(e);
        }

        /// <summary>
        /// One shared completion event serves both launch and restore; the handler is attached and
        /// detached through the two lambdas passed to TaskUtils.
        /// </summary>
        private event Action<SpinResultModel> BigWinWheelsCompleted;

        public Task<OperationResult<SpinResultModel>> LaunchBigWheelsAsync(BigWinWheelsStartData data)
        {
            // The start event is dispatched first, and the task that waits for completion is built
            // right after it.
            DispatchBubblingEvent(new BigWinWheelsStartEvent(data));
            return TaskUtils.OperationResultFromEvent<SpinResultModel>(
                a => BigWinWheelsCompleted += a,
                a => BigWinWheelsCompleted -= a,
                DisposeToken);
        }

        public Task<OperationResult<SpinResultModel>> RestoreBigWheelsAsync(BigWinWheelsRestoreData data)
        {
            DispatchBubblingEvent(new BigWinWheelsRestoreEvent(data));
            return TaskUtils.OperationResultFromEvent<SpinResultModel>(
                a => BigWinWheelsCompleted += a,
                a => BigWinWheelsCompleted -= a,
                DisposeToken);
        }
    }
}
