/*
 * Model type with no members.
 */
namespace BB.Features.Pvp.Duel.Communication.Models
{
    public class PvpCardFrozenDataModel
    {
    }
}
