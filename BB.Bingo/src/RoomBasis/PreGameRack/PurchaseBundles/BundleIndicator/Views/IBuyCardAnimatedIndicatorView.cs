
/*
 * Marker interface that adds nothing to IBuyCardIndicatorView and gives the animated indicator its
 * own registration type.
 */
namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.BundleIndicator.Views
{
    public interface IBuyCardAnimatedIndicatorView : IBuyCardIndicatorView
    {
    }
}
