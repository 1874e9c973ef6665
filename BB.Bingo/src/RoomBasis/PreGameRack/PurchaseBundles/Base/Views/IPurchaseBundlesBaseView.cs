/*
 * Declares the container view for the bundle purchase rack. It exposes the current bundle rack
 * view, shows or hides itself, and moves between windows asynchronously. Bundle, info, new segment
 * and tutorial views are attached and detached in matching Add and Remove pairs, so each view
 * added should later be removed through its own counterpart.
 */
namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Base.Views {
    using System.Threading.Tasks;

    using BB.Assets;
    using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.Info.Views;
    using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.NewSegment.Views;
    using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.SelectBundle.Views;
    using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.Tutorial.Views;

    using ContentSystem.Scenes;

    internal interface IPurchaseBundlesBaseView : IContentView, IDisposableOwner {
        IPurchaseBundleRackView PurchaseBundlesView { get; }

        void Show();

        void Hide();

        Task NextWindowAsync();

        Task PrevWindowAsync();

        /// <summary>
        /// Synchronous way to choose the starting window; unlike the next and previous moves, it
        /// returns no task to await.
        /// </summary>
        void ShowInitialWindow();

        void AddPurchaseBundlesView(IPurchaseBundleRackView view);

        void RemovePurchaseBundlesView(IPurchaseBundleRackView view);

        void AddInfoView(IInfoRackView rackView);

        void RemoveInfoView(IInfoRackView rackView);

        void AddNewSegmentView(INewSegmentRackView view);

        void RemoveNewSegmentView(INewSegmentRackView view);

        void AddTutorialView(ITutorialRackView view);

        void RemoveTutorialView(ITutorialRackView view);
    }
}
