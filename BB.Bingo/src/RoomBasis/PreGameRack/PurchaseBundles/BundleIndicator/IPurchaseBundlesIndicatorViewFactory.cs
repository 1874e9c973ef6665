/*
 * Declares asynchronous creation of a badge holder view from two resource paths; TView sets the
 * badge view type, which must implement IBuyCardIndicatorView.
 */
namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.BundleIndicator {
    using System.Threading;
    using System.Threading.Tasks;

    using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.BundleIndicator.Views;

    using Core;

    public interface IPurchaseBundlesIndicatorViewFactory {
        Task<IOperationResult<IBuyCardIndicatorBadgeHolderView>> CreateAsync<TView>(string badgeHolderViewPath, string badgeViewPath, CancellationToken token) where TView : IBuyCardIndicatorView;
    }
}
