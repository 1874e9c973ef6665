/*
 * Kind of PvP duel; Real is 0 and is therefore the default.
 */
namespace BB.Features.Pvp.Core.Models
{
    internal enum PvpDuelType
    {
        Real,
        Tutorial
    }
}
