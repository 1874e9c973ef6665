/*
 * No-op implementation of the purchase bundles base view. Show, hide and window calls do nothing,
 * and transitions return already-completed tasks. Added and removed tab views are not placed
 * anywhere; they are only passed to AddOwnership and RemoveOwnership from the base class.
 */
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.Info.Views;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.NewSegment.Views;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.SelectBundle.Views;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.Tutorial.Views;
using BB.Bingo.Common.Views;

namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Base.Views
{
    internal class NullPurchaseBundlesBaseView : NullContentViewBase, IPurchaseBundlesBaseView
    {
        /// <summary>
        /// Returns a new NullPurchaseBundleRackView on every access rather than one shared
        /// instance, and ignores any view added through AddPurchaseBundlesView.
        /// </summary>
        public IPurchaseBundleRackView PurchaseBundlesView => new NullPurchaseBundleRackView();

        public void Show()
        {
        }

        public void Hide()
        {
        }

        public Task NextWindowAsync() => Task.CompletedTask;

        public Task PrevWindowAsync() => Task.CompletedTask;

        public void ShowInitialWindow()
        {
        }

        public void AddPurchaseBundlesView(IPurchaseBundleRackView view) => AddOwnership(view);

        public void RemovePurchaseBundlesView(IPurchaseBundleRackView view) => RemoveOwnership(view);

        public void AddInfoView(IInfoRackView rackView) => AddOwnership(rackView);

        public void RemoveInfoView(IInfoRackView rackView) => RemoveOwnership(rackView);

        public void AddNewSegmentView(INewSegmentRackView view) => AddOwnership(view);

        public void RemoveNewSegmentView(INewSegmentRackView view) => RemoveOwnership(view);

        public void AddTutorialView(ITutorialRackView view) => AddOwnership(view);

        public void RemoveTutorialView(ITutorialRackView view) => RemoveOwnership(view);
    }
}
