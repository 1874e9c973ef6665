/*
 * Base controller for pre-round badges whose visuals follow the current bff mode. The badge is
 * disabled while the purchase bundles tutorial runs, and the badge state is recalculated when that
 * tutorial starts or completes. While the badge is shown, it listens for mode switch events. It
 * passes each mode to the subclass either as a full setup through OnModeInit or as a transition
 * through OnModeChanged, together with whether the new mode is locked. _currentModeIndex keeps the
 * last mode handed to the subclass and is used to drop switch events for the mode already shown.
 */
using BB.Assets;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Common.Promo;
using BB.Bingo.Room.Modules.Features.Badges;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.Top.Layout;

namespace BB.Bingo.RoomBasis.Bff.Badges
{
    /// <summary>
    /// Base class for a bff mode widgets that have multiple states (badges) with different visuals.
    /// </summary>
    internal abstract class MultipleStatesBffModeWidgetControllerBase<TView>
        : PreRoundBadgeControllerBase<TView>
          where TView : class, IContentView
    {
        private readonly BingoEventAggregator _eventAggregator;
        private readonly IBffModuleInfoProvider _bffModuleInfoProvider;

        /// <summary>
        /// Seeded in the constructor, then overwritten after every OnModeInit or OnModeChanged
        /// call.
        /// </summary>
        private int _currentModeIndex;

        protected MultipleStatesBffModeWidgetControllerBase(
            IBingoRoomLayoutView layout,
            BingoEventAggregator bingoEventAggregator,
            IBingoRoomPromosService cityPromosService,
            IBffModuleInfoProvider bffModuleInfoProvider,
            ITopRankAddingItemStrategy topRankAddingItemStrategy)
            : base(layout, bingoEventAggregator, cityPromosService, topRankAddingItemStrategy)
        {
            _eventAggregator = bingoEventAggregator;
            _bffModuleInfoProvider = bffModuleInfoProvider;

            _currentModeIndex = _bffModuleInfoProvider.GetCurrentModeIndex();
        }

        /// <summary>
        /// The tutorial check is added on top of whatever the base class requires.
        /// </summary>
        protected override bool IsBadgeEnabled => !_bffModuleInfoProvider.IsTutorialInProgress && base.IsBadgeEnabled;

        protected sealed override void OnSubscribe()
        {
            base.OnSubscribe();

            // The tutorial events stay subscribed for the whole subscription, not only while the
            // badge exists, so a hidden badge can come back when the tutorial completes.
            _eventAggregator.Room.PurchaseBundlesTutorialStarted.Subscribe(OnPurchaseBundlesTutorialStarted);
            _eventAggregator.Room.PurchaseBundlesTutorialCompleted.Subscribe(OnPurchaseBundlesTutorialCompleted);
        }

        protected sealed override void OnUnsubscribe()
        {
            _eventAggregator.Room.PurchaseBundlesTutorialStarted.Unsubscribe(OnPurchaseBundlesTutorialStarted);
            _eventAggregator.Room.PurchaseBundlesTutorialCompleted.Unsubscribe(OnPurchaseBundlesTutorialCompleted);

            base.OnUnsubscribe();
        }

        protected override void OnBadgeAdded()
        {
            // Mode switches are handled only while the badge exists, and the subscription is made
            // before the first InitMode.
            _eventAggregator.Room.PurchaseBundlesModeSwitched.Subscribe(OnPurchaseBundlesModeSwitched);
            // The index is read fresh from the provider because the mode may have changed while
            // the badge was removed.
            InitMode(_bffModuleInfoProvider.GetCurrentModeIndex());
            base.OnBadgeAdded();
        }

        protected override void OnBadgeRemoving()
        {
            _eventAggregator.Room.PurchaseBundlesModeSwitched.Unsubscribe(OnPurchaseBundlesModeSwitched);
            base.OnBadgeRemoving();
        }

        /// <summary>
        /// A view refresh runs a full init for the current mode rather than a transition.
        /// </summary>
        protected override void UpdateBadgeView()
        {
            InitMode(_bffModuleInfoProvider.GetCurrentModeIndex());
        }

        protected abstract void OnModeChanged(int oldModeIndex, int newModeIndex, bool isNewModeLocked);

        protected abstract void OnModeInit(int modeIndex, bool isNewModeLocked);

        private void OnPurchaseBundlesModeSwitched(int modeIndex)
        {
            // A repeated event for the mode already shown (for example index 2 while
            // _currentModeIndex is 2) is ignored.
            if (_currentModeIndex != modeIndex)
            {
                ChangeMode(modeIndex);
            }
        }

        private void InitMode(int modeIndex)
        {
            // The mode counts as locked for any availability status other than Unlocked. modeIndex
            // must be a valid index into Model.Modes.
            var isNewModeLocked = !_bffModuleInfoProvider.Model.Modes[modeIndex].Availability.IsUnlocked;
            OnModeInit(modeIndex, isNewModeLocked);
            _currentModeIndex = modeIndex;
        }

        private void ChangeMode(int modeIndex)
        {
            var isNewModeLocked = !_bffModuleInfoProvider.Model.Modes[modeIndex].Availability.IsUnlocked;
            OnModeChanged(_currentModeIndex, modeIndex, isNewModeLocked);
            // Updated only after the callback, so OnModeChanged still receives the previous index
            // as oldModeIndex.
            _currentModeIndex = modeIndex;
        }

        private async void OnPurchaseBundlesTutorialStarted()
        {
            await UpdateBadgeStateAsync();
        }

        private async void OnPurchaseBundlesTutorialCompleted()
        {
            await UpdateBadgeStateAsync();
        }
    }
}
