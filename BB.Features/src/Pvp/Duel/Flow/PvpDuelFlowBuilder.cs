/*
 * Holds one flow builder per duel phase: starting, countdown, in progress, finished and opponent
 * not found. Each builder is typed to the shared flow context and to its own priority enum. All
 * five are created once in the constructor with the same lifecycle invoke command and exposed only
 * through getters, so every module adds its steps to the same builder instances. The ball panel
 * module, for example, registers its countdown, in-progress and finished steps on them when the
 * duel loads.
 */
using BB.Flows;
using BB.Flows.Units;

namespace BB.Features.Pvp.Duel.Flow {
    internal class PvpDuelFlowBuilder : IPvpDuelFlowBuilder {
        public PvpDuelFlowBuilder(ILifecycleUnitInvokeCommand lifecycleUnitInvokeCommand) {
            DuelStartingFlowBuilder = new FlowBuilder<PvpDuelFlowContext, PvpDuelStartingFlowStepPriority>(lifecycleUnitInvokeCommand);
            DuelCountdownFlowBuilder = new FlowBuilder<PvpDuelFlowContext, PvpDuelCountdownFlowStepPriority>(lifecycleUnitInvokeCommand);
            DuelInProgressFlowBuilder = new FlowBuilder<PvpDuelFlowContext, PvpDuelInProgressFlowStepPriority>(lifecycleUnitInvokeCommand);
            DuelFinishedFlowStepBuilder = new FlowBuilder<PvpDuelFlowContext, PvpDuelFinishedFlowStepPriority>(lifecycleUnitInvokeCommand);
            DuelOpponentNotFoundFlowStepBuilder = new FlowBuilder<PvpDuelFlowContext, PvpDuelOpponentNotFoundFlowStepPriority>(lifecycleUnitInvokeCommand);
        }

        public IFlowBuilder<PvpDuelFlowContext, PvpDuelStartingFlowStepPriority> DuelStartingFlowBuilder { get; }

        public IFlowBuilder<PvpDuelFlowContext, PvpDuelCountdownFlowStepPriority> DuelCountdownFlowBuilder { get; }

        public IFlowBuilder<PvpDuelFlowContext, PvpDuelInProgressFlowStepPriority> DuelInProgressFlowBuilder { get; }

        public IFlowBuilder<PvpDuelFlowContext, PvpDuelFinishedFlowStepPriority> DuelFinishedFlowStepBuilder { get; }

        public IFlowBuilder<PvpDuelFlowContext, PvpDuelOpponentNotFoundFlowStepPriority> DuelOpponentNotFoundFlowStepBuilder { get; }
    }
}
