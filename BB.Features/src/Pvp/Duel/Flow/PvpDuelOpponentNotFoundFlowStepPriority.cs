/*
 * Names the opponent-not-found steps, from DisconnectFromGame at 0 to RemoveMatchingScreen at 2.
 */
namespace BB.Features.Pvp.Duel.Flow
{
    internal enum PvpDuelOpponentNotFoundFlowStepPriority
    {
        DisconnectFromGame,
        ShowOpponentNotFound,
        RemoveMatchingScreen
    }
}
