/*
 * Names the in-progress steps, valued 0 to 2 in declaration order.
 */
namespace BB.Features.Pvp.Duel.Flow
{
    public enum PvpDuelInProgressFlowStepPriority
    {
        StartTutorialFlow,
        StartBallCaller,
        StartPowerupBar
    }
}
