/*
 * Declares next and previous page events, and setters that enable or disable each direction on its
 * own.
 */
namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.Info.Views.Components {
    using System;

    internal interface IInfoRackNavigationComponent {
        event Action NavigateNextPage;
        event Action NavigatePreviousPage;

        void NavigateNextPageEnabled(bool enabled);

        void NavigatePreviousPageEnabled(bool enabled);
    }
}
