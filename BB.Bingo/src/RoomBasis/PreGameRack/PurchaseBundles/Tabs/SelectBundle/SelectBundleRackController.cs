/*
 * SetModeAsync first gives the rack view a data model built from the mode and the discounts the
 * provider returns for it. Only when the mode changed does it return the previous bundle views,
 * then take a pooled bundle view and load a chest view for each bundle, one bundle at a time.
 * Either way it then initializes the rack view with both arrays. _bundleViews is the state shared
 * with disposal: it holds the views currently out of the pool, and it is emptied after they are
 * returned, so a second return call finds nothing.
 */
using System.Linq;
using System.Threading.Tasks;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Bingo.RoomBasis.Bff.Common.Models;
using BB.Bingo.RoomBasis.PreGameRack.Common;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Common;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Common.Models;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.SelectBundle.Views;
using BB.Controllers;

namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.SelectBundle
{
    /// <summary>
    /// The legacy select-bundle rack: on each mode set it fills the rack view with the mode's
    /// bundles (a bundle view from the pool and a chest view per bundle) and their discounts, and
    /// plays the upgrade or downgrade animation when the mode changed. The bundle views go back to
    /// the pool when the mode changes again and when the rack is disposed.
    /// </summary>
    internal class SelectBundleRackController : ControllerBase
    {
        private readonly IBingoRoomLayoutView _bingoRoomLayoutView;
        private readonly IPurchaseBundleViewPool _bundleViewPool;
        private readonly IBundlesDiscountProvider _bundlesDiscountProvider;
        private readonly IPurchaseBundlesRackViewsFactory _viewsFactory;

        /// <summary>
        /// Starts empty, so a dispose before the first mode change returns nothing.
        /// </summary>
        private IBundleView[] _bundleViews = new IBundleView[0];

        public SelectBundleRackController(
            IBingoRoomLayoutView bingoRoomLayoutView,
            IPurchaseBundleViewPool bundleViewPool,
            IBundlesDiscountProvider bundlesDiscountProvider,
            IPurchaseBundlesRackViewsFactory viewsFactory)
        {
            _bingoRoomLayoutView = bingoRoomLayoutView;
            _bundleViewPool = bundleViewPool;
            _bundlesDiscountProvider = bundlesDiscountProvider;
            _viewsFactory = viewsFactory;
        }

        /// <summary>
        /// Read through the layout on every access rather than cached.
        /// </summary>
        private ISelectBundleRackView RackView => _bingoRoomLayoutView.GetPurchaseBundlesView().SelectBundleRackView;

        public async Task SetModeAsync(ModeModel mode, bool isModeChanged, bool increased)
        {
            var rackView = RackView;
            // The i-th discount pairs with the i-th bundle, so the discounts array must be at
            // least as long as mode.Bundles. For example, a bundle priced 100 with Sale 20 shows
            // 80.
            var discounts = _bundlesDiscountProvider.GetBundlesDiscountsInfo(mode).BundleDiscounts;
            rackView.SetDataModel(new SelectCardDataModel
            {
                Mode = mode,
                BundlesDiscounts = new SelectCardBundleDiscountsModel
                {
                    BundleDiscounts = mode.Bundles
                        .Select((bundle, i) => new SelectCardBundleDiscountModel(discounts[i], bundle.Price - discounts[i].Sale, discounts[i].IsFreeRound))
                        .ToArray()
                },
                WithInitialAnimation = isModeChanged
            });

            // Both arrays are sized to the bundle count. When the mode is unchanged they stay all
            // null and are handed to InitializeViews that way.
            var bundleViews = new IBundleView[mode.Bundles.Length];
            var chestViews = new BB.Assets.IContentView[mode.Bundles.Length];
            if (isModeChanged)
            {
                // Old views go back before new ones are taken. _bundleViews points at the new
                // array before the first await, so anything stored into it is returned on dispose.
                ReturnBundleViews();
                _bundleViews = bundleViews;
                for (var i = 0; i < mode.Bundles.Length; i++)
                {
                    // The pool is keyed by each bundle's card amount.
                    var takeResult = await _bundleViewPool.TakeAsync(mode.Bundles[i].CardAmount);
                    // After each await, if the controller died meanwhile, the method leaves
                    // without touching the rack view.
                    if (IsControllerDead)
                    {
                        return;
                    }

                    // A take that did not complete leaves a null slot. SetBundleView is skipped
                    // for it, and ReturnBundleViews ignores it.
                    bundleViews[i] = takeResult.IsCompleted ? takeResult.Result : null;
                    if (bundleViews[i] != null)
                    {
                        rackView.SetBundleView(bundleViews[i], i);
                    }

                    // Chest loading is tied to StopToken, so stopping the controller can cut it
                    // short.
                    var chestResult = await _viewsFactory.CreateChestViewAsync(mode.Bundles[i].Chest, StopToken);
                    if (IsControllerDead)
                    {
                        return;
                    }

                    // A failed chest load leaves a null chest slot for InitializeViews.
                    chestViews[i] = chestResult.IsCompleted ? chestResult.Result : null;
                }
            }

            // Called in both cases; isModeChanged tells the view whether new bundle and chest
            // views came with this call.
            rackView.InitializeViews(isModeChanged, bundleViews, chestViews);
            if (!isModeChanged)
            {
                return;
            }

            // Which animation plays rests only on increased: true plays the upgrade, false the
            // downgrade.
            if (increased)
            {
                rackView.ShowUpgradeAnimation();
            }
            else
            {
                rackView.ShowDowngradeAnimation();
            }
        }

        protected override void OnInitialize() { }
        protected override void OnStart() { }
        protected override void OnStop() { }
        protected override void OnDispose()
        {
            // Disposal returns whatever views are still out, so the pool gets them back.
            ReturnBundleViews();
        }

        /// <summary>
        /// Each view taken for the previous mode is reset and given back to the pool.
        /// </summary>
        private void ReturnBundleViews()
        {
            // Each view is reset before it goes back, so the next taker gets it clean; null slots
            // are skipped.
            foreach (var view in _bundleViews.Where(view => view != null))
            {
                view.Reset();
                _bundleViewPool.Return(view);
            }

            _bundleViews = new IBundleView[0];
        }
    }
}
