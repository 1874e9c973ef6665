/*
 * Builds the mini-game's per-tier units. Each Create method takes a tier view, picks the component
 * or view that unit drives, and hands it to a new unit together with dependencies injected once
 * into this factory. The factory keeps no state of its own beyond those dependencies, so the
 * Create methods can be called in any order. Each call returns a fresh unit.
 */
using System;
using BB.Bingo.RoomModules.WomenSoccer.Common;
using BB.Bingo.RoomModules.WomenSoccer.Common.Models;
using BB.Bingo.RoomModules.WomenSoccer.MiniGame.Views;
using BB.Bingo.Room.Common.Boosts;
using BB.Bingo.Room.Modules.Features.FlyAnimator;
using BB.Bingo.Common.Commands.RewardsSummaryPopup;
using BB.Bingo.Common.Managers.Picks.OnePick;
using BB.Features.Boosts.Models;

namespace BB.Bingo.RoomModules.WomenSoccer.MiniGame.Units
{
    /// <summary>
    /// Creates per-tier game units, wiring each to the matching component of the given tier view
    /// and sharing one Random and one views factory across them.
    /// </summary>
    internal class WomenSoccerUnitsFactory : IWomenSoccerUnitsFactory
    {
        private readonly IWomenSoccerInfoProvider _womenSoccerInfoProvider;
        private readonly IWomenSoccerViewsFactory _womenSoccerViewsFactory;
        /// <summary>
        /// The ball kick unit, its cycle processor and the goalkeeper unit all receive this
        /// instance, so their random draws interleave in one sequence.
        /// </summary>
        private readonly Random _random;
        private readonly IItemFlyAnimator _flyAnimator;
        /// <summary>
        /// Passed unchanged to the boost timer unit, which picks a holder by BoostType itself; this
        /// factory never invokes the delegate.
        /// </summary>
        private readonly Func<BoostType, IBingoRoomBoostHolder> _boostHolderFactory;
        private readonly IOneItemAutoPickManagerFactory _oneItemPickManagerFactory;
        private readonly IShowRewardsSummaryPopupsCommand _showRewardsSummaryPopupsCommand;

        public WomenSoccerUnitsFactory(IWomenSoccerInfoProvider womenSoccerInfoProvider,
            IWomenSoccerViewsFactory womenSoccerViewsFactory, Random random,
            IItemFlyAnimator flyAnimator,
            Func<BoostType, IBingoRoomBoostHolder> boostHolderFactory,
            IOneItemAutoPickManagerFactory oneItemPickManagerFactory,
            IShowRewardsSummaryPopupsCommand showRewardsSummaryPopupsCommand)
        {
            _womenSoccerInfoProvider = womenSoccerInfoProvider;
            _womenSoccerViewsFactory = womenSoccerViewsFactory;
            _random = random;
            _flyAnimator = flyAnimator;
            _boostHolderFactory = boostHolderFactory;
            _oneItemPickManagerFactory = oneItemPickManagerFactory;
            _showRewardsSummaryPopupsCommand = showRewardsSummaryPopupsCommand;
        }

        public IWomenSoccerBallKickUnit CreateBallKickUnit(IWomenSoccerMiniGameTierView tierView, WomenSoccerConfig config, WomenSoccerMiniGameModel miniGameModel)
        {
            // A new cycle processor is built on every call, bound to this tier's arrow progress
            // bar, so no two ball kick units share one.
            return new WomenSoccerBallKickUnit(tierView.BallKickComponent,
                config,
                miniGameModel,
                _random,
                _oneItemPickManagerFactory,
                new WomenSoccerProgressBarCycleProcessor(_random, tierView.BallKickComponent.ArrowProgressBar));
        }

        public IWomenSoccerBoostTimerUnit CreateBoostTimerUnit(IWomenSoccerMiniGameTierView tierView)
        {
            return new WomenSoccerBoostTimerUnit(tierView.BoostTimerComponent, _boostHolderFactory);
        }

        public IWomenSoccerGoalGatesUnit CreateGoalGatesUnit(IWomenSoccerMiniGameTierView tierView, WomenSoccerConfig config )
        {
            return new WomenSoccerGoalGatesUnit(tierView.GoalGatesComponent,
                config,
                _womenSoccerViewsFactory);
        }

        public IWomenSoccerGoalkeeperUnit CreateGoalkeeperUnit(IWomenSoccerMiniGameTierView tierView, WomenSoccerConfig config)
        {
            return new WomenSoccerGoalkeeperUnit(tierView.GoalkeeperView,
                config,
                _random);
        }

        public IWomenSoccerProgressBarUnit CreateProgressBarUnit(IWomenSoccerMiniGameTierView tierView, WomenSoccerConfig config, WomenSoccerMiniGameModel miniGameModel)
        {
            // The progress bar unit reads miniGameModel.CurrentTier's milestones in its
            // constructor and caches the first uncompleted index and the slice width. The model's
            // current tier must therefore be set before this call, and a new unit is needed once
            // the tier changes.
            return new WomenSoccerProgressBarUnit(_womenSoccerViewsFactory,
                tierView.ProgressBarComponent,
                _flyAnimator,
                miniGameModel,
                config);
        }

        /// <summary>
        /// The summaryModel argument is not passed on; the unit reads the summary from the info
        /// provider instead.
        /// </summary>
        public IWomenSoccerSummaryPopupUnit CreateSummaryPopupUnit(WomenSoccerSummaryModel summaryModel)
        {
            // This is the only unit built without a tier view, so it can be created before or
            // after any tier is shown.
            return new WomenSoccerSummaryPopupUnit(_showRewardsSummaryPopupsCommand,
                _womenSoccerViewsFactory,
                _womenSoccerInfoProvider);
        }
    }

}
