/*
 * PvP game outcome codes numbered from 1, so the default 0 names no status.
 */
namespace BB.Features.Pvp.Core.Communication.Models
{
    internal enum PvpGameStatus
    {
        Success = 1,
        NotEnoughPoints = 2
    }
}
