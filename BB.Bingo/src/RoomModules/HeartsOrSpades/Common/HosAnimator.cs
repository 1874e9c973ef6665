/*
 * Builds hearts-or-spades animations as chained actions. A won level plays out and its reward icon
 * grows, big-win reward views fly into a placeholder, and a level's reward flies into the round
 * summary. The ladder also moves from one level to the next, and promo banners present themselves
 * or show a win. Most methods return an action for the caller to run, but the indicator flight to
 * a ladder level runs its moves itself, one at a time.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Room.Round.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Actions;
using BB.Bingo.RoomModules.HeartsOrSpades.Common.Models;
using BB.Bingo.RoomModules.HeartsOrSpades.MiniGame.Views;
using BB.Bingo.RoomModules.HeartsOrSpades.Views;
using BB.Features.Models.Rewards;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using Monosyne.Actions;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.HeartsOrSpades.Common
{
    internal class HosAnimator : IHosAnimator
    {
        /// <summary>
        /// The shared length of every flight built here, covering both the big-win views and the
        /// progress bar indicators.
        /// </summary>
        private const int FlyDurationMs = 500;

        private readonly IRoundSummaryRewardsAnimationsFactory _rewardsAnimationsFactory;

        public HosAnimator(IRoundSummaryRewardsAnimationsFactory rewardsAnimationsFactory)
        {
            _rewardsAnimationsFactory = rewardsAnimationsFactory;
        }

        /// <summary>
        /// wonIndex must be a valid index into the ladder's level views. The icon scales up only
        /// after the level's win action has ended.
        /// </summary>
        public AbstractAction GetWonRewardFlyAction(int wonIndex, IHosLadder ladder) =>
            new Sequence(ladder.GetWinLevelAction(wonIndex), ladder.LevelsViews[wonIndex].GetScaleUpRewardIconAction());

        /// <summary>
        /// The views fly one after another from where they stand into the placeholder.
        /// </summary>
        public AbstractAction GetBigWinRewardsFlyAction(ContainerNode rewardPlaceholder, IReadOnlyList<IContentView> flyingViews) =>
            new Sequence(flyingViews.Select(v => (AbstractAction) new Sequence(
                new LinearMoveFromToObjectAction(v.Content, v.Content, rewardPlaceholder, FlyDurationMs),
                new FuncAction(() =>
                {
                    // Reparenting runs only once the move has ended, so the view stays where it
                    // landed but now belongs to the placeholder. An empty list of views gives an
                    // empty sequence.
                    v.Content.RemoveFromParent();
                    rewardPlaceholder.AddChild(v.Content);
                }, true))));

        /// <summary>
        /// The level's reward leaves the level and flies into the summary as an accrued reward.
        /// </summary>
        public AbstractAction GetAccuredFlyRewardAnimation(RewardModel reward, IHosRewardHolder levelView,
            IRoundSummaryView summaryView, RoundSummaryContext context) =>
            new Sequence(new FuncAction(levelView.HideRewardView, true),
                _rewardsAnimationsFactory.CreateAccuredFlyRewardAnimation(reward, summaryView, context));

        /// <summary>
        /// The previous level's win is closed before the next level activates and lights up. Level
        /// 0 has no previous level, so an empty action stands in. For nextLevelIndex 2 the order
        /// is: level 1's win end, then level 2 activates, then its lights turn on.
        /// </summary>
        public AbstractAction GetSwitchFromCurrentToNextLevelAction(int nextLevelIndex, IHosLadder ladder) =>
            new Sequence(
                nextLevelIndex > 0 ? ladder.LevelsViews[nextLevelIndex - 1].GetWinEndAction() : EmptyAction.Instance,
                ladder.GetActivateLevelAction(nextLevelIndex),
                ladder.GetTurnOnLightsAction(nextLevelIndex));

        /// <summary>
        /// Presents the banners of the levels that have additional rewards.
        /// </summary>
        public AbstractAction GetBannersPresentationAction(IHosLadder ladder, IReadOnlyList<HosLevelModel> levels)
        {
            if (!ladder.ArePromoBannersSupported)
                return EmptyAction.Instance;

            // Level indices are used directly as banner indices. If levels 1 and 3 have additional
            // rewards, banners 1 and 3 present at the same time.
            return new Monosyne.Actions.Parallel(Enumerable.Range(0, levels.Count).
                Where(i => levels[i].HasAdditionalRewards).
                Select(i => ladder.GetPromoBanner(i).GetPresentationAction()));
        }

        public AbstractAction GetWinBannerAction(IHosLadder ladder, int wonIndex, bool isBigWin)
        {
            if (!ladder.ArePromoBannersSupported)
                return EmptyAction.Instance;

            var banner = ladder.GetPromoBanner(wonIndex);
            // A missing or inactive banner for the won level gives an empty action.
            if (banner == null || !banner.IsActive)
                return EmptyAction.Instance;

            return isBigWin ? banner.GetBigWinAction() : banner.GetSmallWinAction();
        }

        /// <summary>
        /// Each indicator flies from the progress bar to the level's reward icon in turn.
        /// </summary>
        public async Task GetFlyItemsToLadderAnimationAsync(int startIndicatorIndex, int indicatorsCount,
            IHosLadderLevel ladderLevel, IHosMiniGameView view, CancellationToken token)
        {
            // Indicators run from startIndicatorIndex for indicatorsCount items: start 3 with
            // count 2 flies indicators 3 and 4. A count of zero or less flies none.
            for (var i = startIndicatorIndex; i < startIndicatorIndex + indicatorsCount; i++)
            {
                // Checked before each indicator, so a cancelled token stops the loop before the
                // next flight begins.
                if (token.IsCancellationRequested)
                    return;

                // Each indicator switches to its flying state, is awaited through its whole move,
                // and is set complete before the next one starts.
                view.SetFlyProgressBarIndicatorState(i);
                var indicator = view.GetProgressBarIndicator(i);
                await new LinearMoveFromToObjectAction(indicator, indicator, ladderLevel.RewardIconPlaceHolder, FlyDurationMs).
                    StartActionAsync(view.FramePulse, token);
                view.SetCompleteFlyProgressBarIndicatorState(i);
            }
        }
    }
}
