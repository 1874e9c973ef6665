using System.Linq;
using System.Threading.Tasks;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Bingo.RoomBasis.Bff.Common.Models;
using BB.Bingo.RoomBasis.PreGameRack.Common;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Common.Models;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.SelectBundle.Views;
using BB.Controllers;

namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.SelectBundle
{
    /// <summary>
    /// The legacy select-bundle rack: on each mode set it fills the rack view with the mode's
    /// bundles (a bundle view from the pool per bundle) and their discounts, and plays the upgrade
    /// or downgrade animation when the mode changed.
    /// </summary>
    internal class SelectBundleRackController : ControllerBase
    {
        private readonly IBingoRoomLayoutView _bingoRoomLayoutView;
        private readonly IPurchaseBundleViewPool _bundleViewPool;
        private readonly IBundlesDiscountProvider _bundlesDiscountProvider;

        public SelectBundleRackController(
            IBingoRoomLayoutView bingoRoomLayoutView,
            IPurchaseBundleViewPool bundleViewPool,
            IBundlesDiscountProvider bundlesDiscountProvider)
        {
            _bingoRoomLayoutView = bingoRoomLayoutView;
            _bundleViewPool = bundleViewPool;
            _bundlesDiscountProvider = bundlesDiscountProvider;
        }

        private ISelectBundleRackView RackView => _bingoRoomLayoutView.GetPurchaseBundlesView().SelectBundleRackView;

        public async Task SetModeAsync(ModeModel mode, bool isModeChanged, bool increased)
        {
            var rackView = RackView;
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

            var bundleViews = new IBundleView[mode.Bundles.Length];
            if (isModeChanged)
            {
                for (var i = 0; i < mode.Bundles.Length; i++)
                {
                    var takeResult = await _bundleViewPool.TakeAsync(mode.Bundles[i].CardAmount);
                    if (IsControllerDead)
                    {
                        return;
                    }

                    bundleViews[i] = takeResult.IsCompleted ? takeResult.Result : null;
                }
            }

            rackView.InitializeViews(isModeChanged, bundleViews, new BB.Assets.IContentView[0]);
            if (!isModeChanged)
            {
                return;
            }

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
        protected override void OnDispose() { }
    }
}
