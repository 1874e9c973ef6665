/*
 * Fills a pre-round badge view with the round's progress counts and enables or disables it for the
 * current purchase-bundles mode. Progress comes from the Hammer info provider's round model. It is
 * pushed to the view once when the badge is added and again each time the provider raises
 * BadgeDataUpdate. The enable state is read from the round model's per-mode availability list.
 * That list is indexed by the mode index from the BFF provider, and only while that provider is
 * active. Both event subscriptions are made in the adding and added overrides and removed in
 * OnBadgeRemoving.
 */
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Common.Promo;
using BB.Bingo.Room.Modules.Features.Badges;
using BB.Bingo.RoomModules.Hammer.Common;
using BB.Bingo.RoomModules.Hammer.Common.Models;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.Top;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.Top.Layout;
using BB.Bingo.RoomBasis.Bff.Common;

namespace BB.Bingo.RoomModules.Hammer.PreRoundBar
{
    internal class HammerPreRoundBarController : PreRoundBadgeControllerBase<IHammerPreRoundBarView>
    {
        private readonly IHammerInfoProvider _moduleInfoProvider;
        private readonly BingoEventAggregator _bingoEventAggregator;
        private readonly IHammerViewsFactory _badgeViewFactory;
        private readonly IBffModuleInfoProvider _bffModuleInfoProvider;

        public HammerPreRoundBarController(IBingoRoomLayoutView layout,
            BingoEventAggregator bingoEventAggregator,
            IHammerViewsFactory badgeViewFactory,
            IHammerInfoProvider moduleInfoProvider,
            IBffModuleInfoProvider bffModuleInfoProvider,
            IBingoRoomPromosService cityPromosService,
            ITopRankAddingItemStrategy topRankAddingItemStrategy) : base(layout,
                bingoEventAggregator,
                cityPromosService,
                topRankAddingItemStrategy)
        {
            _bingoEventAggregator = bingoEventAggregator;
            _badgeViewFactory = badgeViewFactory;
            _moduleInfoProvider = moduleInfoProvider;
            _bffModuleInfoProvider = bffModuleInfoProvider;
        }

        protected override TopRankPanelPriority TopRankPanelPriority => TopRankPanelPriority.RoomModuleItem;

        protected override System.Threading.Tasks.Task<Core.OperationResult<IHammerPreRoundBarView>>
            CreateBadgeViewAsync()
        {
            // The base's StopToken is passed through to the Hammer views factory that builds the
            // view.
            return _badgeViewFactory.CreateEggBadgeAsync(StopToken);
        }

        protected override void OnBadgeAdding()
        {
            base.OnBadgeAdding();

            // Pushes the current progress into the view right away instead of waiting for the
            // first BadgeDataUpdate event.
            OnBadgeDataUpdate();

            if (_bffModuleInfoProvider.IsActive)
            {
                // The initial enable state comes from the current mode before subscribing, so the
                // view is correct even if the mode never switches.
                UpdateViewEnable(_bffModuleInfoProvider.GetCurrentModeIndex());
                _bingoEventAggregator.Room.PurchaseBundlesModeSwitched.Subscribe(OnPurchaseBundlesModeSwitched);
            }
        }

        protected override void UpdateBadgeView()
        {
            HammerProgressBarModel progressBarModel = _moduleInfoProvider.RoundModel.ProgressBarModel;
            // Value and size become the view's won and total counts; e.g. value 3 and size 10 show
            // "3/10".
            View.SetProgress(progressBarModel.ProgressBarValue, progressBarModel.ProgressBarSize);
        }

        protected override void OnBadgeAdded()
        {
            // From here on, every data update reaches UpdateBadgeView; OnBadgeRemoving removes
            // this handler again.
            _moduleInfoProvider.BadgeDataUpdate += OnBadgeDataUpdate;
            base.OnBadgeAdded();
        }

        protected override void OnBadgeRemoving()
        {
            _moduleInfoProvider.BadgeDataUpdate -= OnBadgeDataUpdate;
            // Unsubscribing uses the same IsActive check as the subscription in OnBadgeAdding.
            if (_bffModuleInfoProvider.IsActive)
            {
                _bingoEventAggregator.Room.PurchaseBundlesModeSwitched.Unsubscribe(OnPurchaseBundlesModeSwitched);
            }
            base.OnBadgeRemoving();
        }

        private void UpdateViewEnable(int bffModeId)
        {
            // The mode index is used directly as a list index, so it must lie within the
            // availability list; e.g. with a list [true, false], mode 1 disables the view.
            if (_moduleInfoProvider.RoundModel.SpecialProgressBarAvailability[bffModeId])
            {
                View.Enable();
            }
            else
            {
                View.Disable();
            }
        }

        private void OnPurchaseBundlesModeSwitched(int bffModeId)
        {
            UpdateViewEnable(bffModeId);
        }

        private void OnBadgeDataUpdate()
        {
            UpdateBadgeView();
        }
    }
}
