/*
 * Base controller for pre-round badges that show the current bff mode together with an upgrade
 * button. The badge is disabled while the purchase bundles tutorial runs, and the tutorial start
 * and completion events trigger a badge state update. While the badge is shown, it handles the
 * view's upgrade clicks and mode switch events. Each of these plays a transition sound and pushes
 * the mode and its lock state to the view. It also disables the upgrade button at the highest mode
 * index and notifies the subclass through OnModeChanged. An upgrade click also selects the next
 * mode in the info provider and reports it to analytics.
 */
using BB.Assets;
using BB.Bingo.Common.Sounds;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Common.Promo;
using BB.Bingo.Room.Modules.Features.Badges;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.Top.Layout;

namespace BB.Bingo.RoomBasis.Bff.Badges
{
    /// <summary>
    /// Base class for a bff mode widgets that have upgrade functionality (upgrade button).
    /// </summary>
    internal abstract class PreRoundUpgradeBffModeWidgetControllerBase<TView>
        : PreRoundBadgeControllerBase<TView>
          where TView : class, IPreRoundUpgradeBffModeWidgetView
    {
        private readonly BingoEventAggregator _eventAggregator;
        private readonly IBffModuleInfoProvider _bffModuleInfoProvider;
        private readonly IBffAnalytics _analytics;
        private readonly IBingoSoundPlayer _soundPlayer;

        /// <summary>
        /// Not seeded in the constructor, so it starts at 0 until the first ChangeMode in
        /// OnBadgeAdded.
        /// </summary>
        private int _currentModeIndex;

        /// <summary>
        /// Sent to analytics with every upgrade.
        /// </summary>
        protected abstract string AnalyticsFeatureName { get; }

        protected PreRoundUpgradeBffModeWidgetControllerBase(
            IBingoRoomLayoutView layout,
            BingoEventAggregator bingoEventAggregator,
            IBingoRoomPromosService cityPromosService,
            IBffModuleInfoProvider bffModuleInfoProvider,
            IBffAnalytics analytics,
            IBingoSoundPlayer soundPlayer,
            ITopRankAddingItemStrategy topRankAddingItemStrategy)
            : base(layout, bingoEventAggregator, cityPromosService, topRankAddingItemStrategy)
        {
            _eventAggregator = bingoEventAggregator;
            _bffModuleInfoProvider = bffModuleInfoProvider;
            _analytics = analytics;
            _soundPlayer = soundPlayer;
        }

        protected override bool IsBadgeEnabled => !_bffModuleInfoProvider.IsTutorialInProgress && base.IsBadgeEnabled;

        protected sealed override void OnSubscribe()
        {
            base.OnSubscribe();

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
            // Attached here and detached in OnBadgeRemoving; the two must stay paired, or handlers
            // would pile up across add and remove cycles.
            View.UpgradeClicked += OnUpgradeClicked;
            _eventAggregator.Room.PurchaseBundlesModeSwitched.Subscribe(OnPurchaseBundlesModeSwitched);
            // ChangeMode is called without a sound, so showing the badge is silent.
            ChangeMode(_bffModuleInfoProvider.GetCurrentModeIndex());
            base.OnBadgeAdded();
        }

        protected override void OnBadgeRemoving()
        {
            View.UpgradeClicked -= OnUpgradeClicked;
            _eventAggregator.Room.PurchaseBundlesModeSwitched.Unsubscribe(OnPurchaseBundlesModeSwitched);
            base.OnBadgeRemoving();
        }

        protected override void UpdateBadgeView()
        {
            var nextModeIndex = _bffModuleInfoProvider.GetCurrentModeIndex();
            // The sound must be chosen before ChangeMode, because PlayChangeModeSound compares
            // against the old _currentModeIndex; afterwards the two would be equal and nothing
            // would play.
            PlayChangeModeSound(nextModeIndex);
            ChangeMode(nextModeIndex);
        }

        protected abstract void OnModeChanged(int modeIndex);

        private void OnUpgradeClicked()
        {
            // There is no bound check here; ChangeMode disables the button once the current index
            // equals GetMaxModeIndex().
            var nextModeIndex = _bffModuleInfoProvider.GetCurrentModeIndex() + 1;
            PlayChangeModeSound(nextModeIndex);
            ChangeMode(nextModeIndex);
            // Called after the view update, so the provider's Selected flags move to the new mode
            // and its ModeSwitched event is raised.
            _bffModuleInfoProvider.SelectMode(nextModeIndex);
            // Analytics receives a one-based mode number: an upgrade to index 2 reports 3.
            _analytics.SendModeUpgraded(nextModeIndex + 1, AnalyticsFeatureName);
        }

        private void OnPurchaseBundlesModeSwitched(int modeIndex)
        {
            if (_currentModeIndex != modeIndex)
            {
                PlayChangeModeSound(modeIndex);
                ChangeMode(modeIndex);
            }
        }

        private void ChangeMode(int modeIndex)
        {
            View.SetMode(modeIndex, !_bffModuleInfoProvider.Model.Modes[modeIndex].Availability.IsUnlocked);
            // With modes at indices 0 to 2, only mode 2 disables the button.
            View.SetUpgradeButtonEnabled(_bffModuleInfoProvider.GetMaxModeIndex() != modeIndex);
            _currentModeIndex = modeIndex;

            // Called after the field update, so the subclass sees the new index.
            OnModeChanged(_currentModeIndex);
        }

        private void PlayChangeModeSound(int modeIndex)
        {
            if (modeIndex != _currentModeIndex)
            {
                // A transition between i and i+1 uses sound_i in both directions: going from 1 to
                // 2 plays sound_1, and going from 2 to 1 also plays sound_1.
                var soundId = modeIndex > _currentModeIndex
                    ? $"sound_{modeIndex - 1}"
                    : $"sound_{modeIndex}";
                
                // Any earlier playback of the same id is stopped before it is played again.
                _soundPlayer.StopSound(soundId);
                _soundPlayer.PlaySound(soundId);
            }
        }

        private void OnPurchaseBundlesTutorialStarted()
        {
            // The returned task is not awaited; the handler returns before the update completes.
            UpdateBadgeStateAsync();
        }

        private void OnPurchaseBundlesTutorialCompleted()
        {
            UpdateBadgeStateAsync();
        }
    }
}
