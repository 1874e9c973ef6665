/*
 * States of the duel users: default, a forfeit by either side, or an opponent disconnect; Default
 * is 0.
 */
namespace BB.Features.Pvp.Core.Models
{
    internal enum PvpDuelUsersState
    {
        Default,
        UserForfeited,
        OpponentForfeited,
        OpponentDisconnected
    }
}
