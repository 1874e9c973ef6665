/*
 * Lists the matchmaking states. None is first, so it is value 0, the default of an unset field.
 */
namespace BB.Features.Pvp.Duel.Communication.Models
{

    internal enum PvpDuelMatchingStatus
    {
        None,
        InProgress,
        OpponentFound,
        MatchingTimeout,
        UserForceQuit
    }
}
