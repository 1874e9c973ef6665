/*
 * Names the starting steps: ShowMatchingScreen is 0 and ConnectToGame is 1.
 */
namespace BB.Features.Pvp.Duel.Flow
{
    public enum PvpDuelStartingFlowStepPriority
    {
        ShowMatchingScreen,
        ConnectToGame
    }
}
