/*
 * Marker interface that adds nothing to IEventsInfoView, giving the select-bundle rack's events
 * info its own type.
 */
using BB.Features.Postcard.Badges.Views;

namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.SelectBundle.Views
{
    internal interface ISelectBundleRackEventsInfoView : IEventsInfoView
    {
    }
}
