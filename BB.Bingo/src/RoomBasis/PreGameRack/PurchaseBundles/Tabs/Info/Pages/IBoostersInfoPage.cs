/*
 * Declares an info page that also exposes its booster panels as a read-only list.
 */
namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.Info.Pages {
    using System.Collections.Generic;

    using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.Info.Pages.Components;

    internal interface IBoostersInfoPage : IPurchaseBundlesInfoPage {
        IReadOnlyList<IBoosterInfoPanelComponent> InfoPanels { get; }
    }
}
