
/*
 * Marker interface that adds nothing to IModeSelectorView, giving the classic mode selector its
 * own registration type.
 */
namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.SelectBundle.Views
{
    internal interface IModeSelectorClassicView : IModeSelectorView
    {
    }
}
