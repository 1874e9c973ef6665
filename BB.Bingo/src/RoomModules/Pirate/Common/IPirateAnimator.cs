/*
 * Groups three pirate animation routines: flying a barrel from a bingo card to a target node,
 * building a reward fly action, and flying small-win rewards onto the round summary. The two
 * task-returning routines take a cancellation token. GetRewardFlyAnimation instead returns an
 * action, so the caller decides where and when it runs.
 */
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen;
using BB.Bingo.Room.Round.Common;
using BB.Bingo.RoomModules.Pirate.Common.Models;
using BB.Bingo.RoomModules.Pirate.FeatureBar.Views;
using BB.Bingo.RoomModules.Pirate.RoundSummary.Views;
using BB.Assets;
using BB.Features.Models.Rewards;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Scene.V3;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
namespace BB.Bingo.RoomModules.Pirate.Common {
    internal interface IPirateAnimator {
        /// <summary>
        /// Moves the barrel shown in barrelView from bingoCard towards target. isSuper selects the
        /// super variant, matching the isSuper flags on the barrel progress view.
        /// </summary>
        Task FlyBarrelAsync(
            IBingoCard bingoCard,
            IPirateBarrelCardProgressView barrelView,
            AbstractNode target,
            bool isSuper,
            CancellationToken cancellationToken
        );

        /// <summary>
        /// Returns an action built for the given reward views inside animationNode, between
        /// fromPosition and toPosition. durationMs and shiftMs are both given in milliseconds.
        /// </summary>
        AbstractAction GetRewardFlyAnimation(
            ContainerNode animationNode,
            IReadOnlyList<IContentView> rewards,
            Vector2D fromPosition,
            Vector2D toPosition,
            int durationMs,
            int shiftMs);

        /// <summary>
        /// Besides the rewards, it needs the mini-game config, the summary's fly-rewards component,
        /// the summary view and context and a frame pulse.
        /// </summary>
        Task FlySummarySmallWinRewardsAsync(
            IReadOnlyList<RewardModel> rewards,
            PirateMiniGameConfigModel config,
            IPirateRoundSummaryFlyRewardsComponent flyRewardsView,
            IRoundSummaryView roundSummaryView,
            RoundSummaryContext roundSummaryContext,
            IFramePulse framePulse,
            CancellationToken token);
    }
}
