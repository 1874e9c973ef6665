/*
 * Names the countdown phase steps. In declaration order, SetupDuelProfiles is 0 and
 * TurnOnLampsOnBallPanel is 10.
 */
namespace BB.Features.Pvp.Duel.Flow
{
    public enum PvpDuelCountdownFlowStepPriority
    {
        SetupDuelProfiles,
        StartPvpTimer,
        AddChat,
        AddCards,
        AddBallPanel,
        AddPowerups,
        FinishMatching,
        StartRoundTimer,
        ShowCards,
        ShowPowerups,
        TurnOnLampsOnBallPanel
    }
}
