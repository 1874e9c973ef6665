/*
 * Names the finished phase steps. In declaration order, StopBallCaller is 0 and RemoveChat is 8.
 */
namespace BB.Features.Pvp.Duel.Flow
{
    public enum PvpDuelFinishedFlowStepPriority
    {
        StopBallCaller,
        StopPowerupBar,
        ShowWinner,
        ShowDuelFinishPopup,
        RemoveMatchingScreen,
        RemoveBallPanel,
        RemoveCards,
        RemovePowerups,
        RemoveChat
    }
}
