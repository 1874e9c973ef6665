/*
 * Drives the Bee pre-round badge. It builds the badge view from the current map milestone, lives
 * count and rewards-tooltip flag, and opens the Bee map when the widget is clicked. It also binds
 * the fast-mode boost timer to the view and animates mode changes. Three fields carry state
 * between calls: the displayed mode index, seeded from the provider; a flag that blocks a second
 * map while one is open; and a token source that lets a newer upward animation cancel an older
 * one. Subscriptions and the timer binding made in OnBadgeAdded are undone in OnBadgeRemoving
 * before the base removal runs.
 */
namespace BB.Bingo.RoomModules.Bee.PreRoundWidget
{
    using System;
    using System.Linq;
    using System.Threading;
	using System.Threading.Tasks;
    using BB.Bingo.Common.Sounds;
	using BB.Bingo.Room.Common.Boosts;
	using BB.Bingo.Room.Common.Events;
	using BB.Bingo.Room.Common.Layout;
	using BB.Bingo.Room.Common.Mods;
	using BB.Bingo.Room.Common.Promo;
	using BB.Bingo.RoomBasis.Bff.Badges;
	using BB.Bingo.RoomBasis.Bff.Common;
	using BB.Bingo.RoomBasis.Ranks.LeaderBoard.Top;
	using BB.Bingo.RoomBasis.Ranks.LeaderBoard.Top.Layout;
	using BB.Bingo.RoomModules.Bee.Common;
	using BB.Bingo.RoomModules.Bee.Common.Models;
	using BB.Bingo.RoomModules.Bee.Map;
	using BB.Commands;
	using BB.Controllers;
	using BB.Features.Boosts.Models;
	using Core;
	using Monosyne;
	using Monosyne.Scene.V3;

	internal class BeePreRoundWidgetController : PreRoundUpgradeBffModeWidgetControllerBase<IBeePreRoundWidgetView>
	{
		private readonly IBeeViewsFactory _viewsFactory;
        private readonly IBeeInfoProvider _beeInfoProvider;
		private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IBffModuleInfoProvider _bffModuleInfoProvider;
        private readonly IBingoRoomBoostHolder _fastModeBoostHolder;
        private readonly IBingoSoundPlayer _soundPlayer;
        /// <summary>
        /// Non-null only while an upward mode animation is running.
        /// </summary>
        private CancellationTokenSource? _animationBadgeTokenSource;
        private int _currentModeIndex;
        private bool _isMapOpened;

        public BeePreRoundWidgetController(
			IBingoRoomLayoutView layout,
			BingoEventAggregator bingoEventAggregator,
			IBingoRoomPromosService cityPromosService,
			IBffModuleInfoProvider bffModuleInfoProvider,
			IBffAnalytics analytics,
			IFeatureModsSoundPlayerProvider modsSoundPlayerProvider,
			ITopRankAddingItemStrategy topRankAddingItemStrategy,
			IBeeViewsFactory viewsFactory,
			IBeeInfoProvider beeInfoProvider,
			ICreateControllerCommand createControllerCommand, 
			Func<BoostType, IBingoRoomBoostHolder> boostHolderFactory)
            : base(layout, bingoEventAggregator, cityPromosService, bffModuleInfoProvider, analytics, modsSoundPlayerProvider.Provide(BingoModifiers.Bee), topRankAddingItemStrategy)
        {
			_viewsFactory = viewsFactory;
			_beeInfoProvider = beeInfoProvider;
            _bffModuleInfoProvider = bffModuleInfoProvider;
			_createControllerCommand = createControllerCommand;
            // Holder for the FastBee boost; it is disposed in OnDispose before the base dispose.
            _fastModeBoostHolder = boostHolderFactory.Invoke(BoostType.FastBee);
            // Seeded here, so the first mode change is compared against the provider's mode at
            // construction time.
            _currentModeIndex = _bffModuleInfoProvider.GetCurrentModeIndex();
            _soundPlayer = modsSoundPlayerProvider.Provide(BingoModifiers.Bee);
        }

        protected override TopRankPanelPriority TopRankPanelPriority => TopRankPanelPriority.RoomModuleItem;
        protected override string AnalyticsFeatureName => "bingo_bee";
        private bool IsRewardsTooltipActive => _beeInfoProvider.InfoModel.IsRewardsTooltipActive;

        protected override Task<OperationResult<IBeePreRoundWidgetView>> CreateBadgeViewAsync()
		{
			var milestones = _beeInfoProvider.MiniGameModel.CurrentMap.Milestones;
			var currentMilestoneValue = _beeInfoProvider.MiniGameModel.CurrentMilestoneValue;
			// Picks the last milestone whose StartValue is at or below the current value; with
			// starts 0, 10, 25 and value 12 it picks the one starting at 10. If no milestone
			// matches, Last throws.
			var currentMilestone = milestones.Last(m => currentMilestoneValue >= m.StartValue);
			var isLast = currentMilestone == milestones.Last();

			return _viewsFactory.CreatePreRoundWidgetViewAsync(_beeInfoProvider.MiniGameModel.LivesCount, currentMilestone, currentMilestoneValue, isLast, IsRewardsTooltipActive, StopToken);
		}

		protected override void OnBadgeAdded()
		{
			base.OnBadgeAdded();
			
			View.WidgetClicked += OnWidgetClicked;
            // The view implements IBoostTimerView, so the boost holder drives its timer and promo
            // states directly.
            _fastModeBoostHolder.SetBoostTimerView(View);

            if (IsRewardsTooltipActive)
            {
                View.ShowRewardsTooltip();
            }
		}

		protected override void OnBadgeRemoving()
		{
			View.WidgetClicked -= OnWidgetClicked;
            // Unbound here so the holder stops updating a view that is being removed.
            _fastModeBoostHolder.ClearBoostTimerView();
            base.OnBadgeRemoving();
		}

        /// <summary>
        /// async void, so the base caller does not wait for the animation to finish.
        /// </summary>
        protected override async void OnModeChanged(int modeIndex)
        {
            await ChangeModeAnimationAsync(modeIndex);
        }

        protected override void OnDispose()
        {
            _fastModeBoostHolder.Dispose();
            base.OnDispose();
        }

        private async void OnWidgetClicked()
        {
            // While the map controller is still being awaited, further clicks are ignored; the
            // flag is cleared once it completes.
            if (_isMapOpened)
            {
                return;
            }

            _isMapOpened = true;
            _soundPlayer.PlaySound("sound_map_open");
            await _createControllerCommand.CreateAndAddControllerAsync<BeeMapController, Unit>(this);
            _isMapOpened = false;
        }

        private async Task ChangeModeAnimationAsync(int modeIndex)
        {
            if (_currentModeIndex == modeIndex)
            {
                return;
            }

            // Moving up plays an animated, cancellable transition; moving down switches to the
            // back state at once.
            if (_currentModeIndex < modeIndex)
            {
                _currentModeIndex = modeIndex;

                // Cancels any earlier upward animation; the new source is linked to StopToken, so
                // stopping this controller also cancels it.
                _animationBadgeTokenSource?.Cancel();
                using (_animationBadgeTokenSource = CancellationTokenSource.CreateLinkedTokenSource(StopToken))
                {
                    View.HideBeeHead();
                    _soundPlayer.PlaySound("sound_mode_up");
                    var token = _animationBadgeTokenSource.Token;
                    await View.ShowNextModeAsync(modeIndex, !_bffModuleInfoProvider.CheckIsCurrentModeUnlocked(), token);

                    // A cancelled animation does not show the head again, leaving the head to the
                    // newer animation or to the stopped controller.
                    if (token.IsCancellationRequested)
                    {
                        return;
                    }

                    View.ShowBeeHead();
                }

                // Cleared after the using disposes the source, so the next upward change does not
                // cancel a disposed source.
                _animationBadgeTokenSource = null;
            }
            else
            {
                _currentModeIndex = modeIndex;
                // The locked flag is the negation of CheckIsCurrentModeUnlocked, the same rule as
                // in the upward branch.
                View.ShowBackMode(modeIndex, !_bffModuleInfoProvider.CheckIsCurrentModeUnlocked());
            }
        }
	}
}
