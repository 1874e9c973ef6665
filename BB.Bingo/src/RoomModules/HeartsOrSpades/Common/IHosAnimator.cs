/*
 * Builds Hearts or Spades animations as actions for callers to run, except
 * GetFlyItemsToLadderAnimationAsync, which runs as a cancellable task. The actions fly a won
 * reward from the ladder and fly big-win reward views into a placeholder.
 * GetAccuredFlyRewardAnimation flies a reward from a level holder into the round summary. Other
 * actions switch to the next level, present banners for a list of level models, and show a win
 * banner chosen by won index and a big-win flag.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Room.Round.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen;
using BB.Bingo.RoomModules.HeartsOrSpades.Common.Models;
using BB.Bingo.RoomModules.HeartsOrSpades.MiniGame.Views;
using BB.Bingo.RoomModules.HeartsOrSpades.Views;
using BB.Features.Models.Rewards;
using Monosyne.Actions;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.HeartsOrSpades.Common
{
    internal interface IHosAnimator
    {
        AbstractAction GetWonRewardFlyAction(int wonIndex, IHosLadder ladder);
        AbstractAction GetBigWinRewardsFlyAction(ContainerNode rewardPlaceholder, IReadOnlyList<IContentView> flyingViews);
        AbstractAction GetAccuredFlyRewardAnimation(RewardModel reward, IHosRewardHolder levelView, IRoundSummaryView summaryView,
            RoundSummaryContext context);
        AbstractAction GetSwitchFromCurrentToNextLevelAction(int nextLevelIndex, IHosLadder ladder);
        AbstractAction GetBannersPresentationAction(IHosLadder ladder, IReadOnlyList<HosLevelModel> levels);
        AbstractAction GetWinBannerAction(IHosLadder ladder, int wonIndex, bool isBigWin);
        /// <summary>
        /// Flies indicatorsCount items, counted from startIndicatorIndex, toward one ladder level
        /// of the given view; the token can cancel it.
        /// </summary>
        Task GetFlyItemsToLadderAnimationAsync(
            int startIndicatorIndex,
            int indicatorsCount,
            IHosLadderLevel ladderLevel,
            IHosMiniGameView view,
            CancellationToken token);
    }
}
