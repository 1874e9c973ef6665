/*
 * Declares the info rack view: a close button event, a PageSet event that carries a page number,
 * placing a page at a number, and animated scrolling from one page to another in either direction.
 */
namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.Info.Views {
    using System;
    using System.Threading.Tasks;

    using BB.Assets;
    using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.Info.Pages;

    using ContentSystem.Scenes;

    internal interface IInfoRackView : IContentView, IDisposableOwner {
        event Action CloseRoomInfoButtonClicked;
        event Action<int> PageSet;

        void SetPage(IPurchaseBundlesInfoPage view, int page);

        /// <summary>
        /// Both scroll calls take the outgoing and the incoming page and return a task for the
        /// animation.
        /// </summary>
        Task ScrollPageToPreviousAsync(IPurchaseBundlesInfoPage fromPage, IPurchaseBundlesInfoPage toPage);

        Task ScrollPagesToNextAsync(IPurchaseBundlesInfoPage fromPage, IPurchaseBundlesInfoPage toPage);
    }
}
