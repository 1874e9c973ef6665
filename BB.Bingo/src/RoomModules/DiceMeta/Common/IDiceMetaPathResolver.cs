/*
 * Resolves paths for the dice meta pre-round widget and for the buy-cards tickets indicator and
 * its holder.
 */
namespace BB.Bingo.RoomModules.DiceMeta.Common
{
    public interface IDiceMetaPathResolver
    {
        string ResolvePreRoundBffWidgetPath();
        string ResolveBuyCardsTicketsIndicatorPath();
        string ResolveBuyCardsTicketsIndicatorHolderPath();
    }
}
