/*
 * The slots game types named in the collection models.
 */
namespace BB.Features.Models.Collections
{
    public enum SlotsGameType
    {
        FiveReels,
        Scatter,
        BigWheel,
        PickGame,
        BlitzyTreasure
    }
}
