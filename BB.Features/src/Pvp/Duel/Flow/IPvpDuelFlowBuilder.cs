/*
 * Exposes one flow builder for each duel phase: starting, countdown, in progress, finished and
 * opponent not found. All of them share PvpDuelFlowContext, and each is keyed by that phase's own
 * step priority enum.
 */
namespace BB.Features.Pvp.Duel.Flow
{
    using BB.Flows;

    internal interface IPvpDuelFlowBuilder
    {
        IFlowBuilder<PvpDuelFlowContext, PvpDuelStartingFlowStepPriority> DuelStartingFlowBuilder { get; }

        IFlowBuilder<PvpDuelFlowContext, PvpDuelCountdownFlowStepPriority> DuelCountdownFlowBuilder { get; }

        IFlowBuilder<PvpDuelFlowContext, PvpDuelInProgressFlowStepPriority> DuelInProgressFlowBuilder { get; }

        IFlowBuilder<PvpDuelFlowContext, PvpDuelFinishedFlowStepPriority> DuelFinishedFlowStepBuilder { get; }

        IFlowBuilder<PvpDuelFlowContext, PvpDuelOpponentNotFoundFlowStepPriority> DuelOpponentNotFoundFlowStepBuilder { get; }
    }
}
