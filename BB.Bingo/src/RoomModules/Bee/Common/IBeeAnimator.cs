using BB.Bingo.RoomModules.Bee.MiniGame.Views;
using BB.Bingo.RoomModules.Bee.RoundSummary.Views;
using BB.Bingo.RoomModules.Bee.ScrollableMap;
using Monosyne.Actions;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Models.Rewards;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomModules.Bee.Common
{
	/// <summary>
	/// Bee animator interface.
	/// </summary>
	internal interface IBeeAnimator
	{
		/// <summary>
		/// Shows character specific view animation on lose life. 
		/// </summary>
		/// <param name="miniGameView"></param>
		/// <param name="previousLivesCount"></param>
		/// <param name="token"></param>
		/// <returns></returns>
		Task ShowLoseLifeAsync(IBeeMiniGameView miniGameView, int previousLivesCount, CancellationToken token);

		/// <summary>
		/// Shows fall view animation with lives replenishment.
		/// </summary>
		/// <param name="miniGameView"></param>
		/// <param name="mapComponent"></param>
		/// <param name="newProgress"></param>
		/// <param name="replenishedLivesCount"></param>
		/// <param name="isLivesPurchased"></param>
		/// <param name="isFirstMilestone"></param>
		/// <param name="token"></param>
		/// <returns></returns>
		Task ShowFallWithLivesReplenishmentAsync(
			IBeeMiniGameView miniGameView,
			IBeeScrollableMapComponent mapComponent,
			int newProgress,
			int replenishedLivesCount,
			bool isLivesPurchased,
			bool isFirstMilestone,
			CancellationToken token);

		/// <summary>
		/// Shows lives replenishment animation.
		/// </summary>
		/// <param name="miniGameView"></param>
		/// <param name="replenishedLivesCount"></param>
		/// <param name="isLivesPurchased"></param>
		/// <param name="isFirstMilestone"></param>
		/// <param name="token"></param>
		/// <returns></returns>
		Task ShowLivesReplenishmentAsync(
			IBeeMiniGameView miniGameView,
			int replenishedLivesCount,
			bool isLivesPurchased,
			bool isFirstMilestone,
			CancellationToken token);

		/// <summary>
		/// Shows no bingo without life loss animation.
		/// </summary>
		/// <param name="miniGameView"></param>
		/// <param name="token"></param>
		/// <returns></returns>
		Task ShowNoBingoWithoutLifeLossAsync(IBeeMiniGameView miniGameView, CancellationToken token);

		/// <summary>
		/// Shows milestone lives replenishment animation.
		/// </summary>
		/// <param name="previousLivesCount"></param>
		/// <param name="currentLivesCount"></param>
		/// <param name="miniGameView"></param>
		/// <param name="milestoneView"></param>
		/// <param name="token"></param>
		/// <returns></returns>
		Task ShowMilestoneLivesReplenishmentAsync(
			int previousLivesCount, 
			int currentLivesCount, 
			IBeeMiniGameView miniGameView,
			IBeeMilestoneView milestoneView,
			CancellationToken token);

		/// <summary>
		/// Shows regular milestone rewards pot rolls/pops.
		/// </summary>
		/// <param name="rewards"></param>
		/// <param name="milestoneView"></param>
		/// <param name="token"></param>
		/// <returns></returns>
		Task ShowRegularMilestoneRewardsAsync(IReadOnlyList<RewardModel> rewards, IBeeMilestoneView milestoneView, CancellationToken token);

		/// <summary>
		/// Gets summary rewards hide action.
		/// </summary>
		/// <param name="containerStateView"></param>
		/// <returns></returns>
		AbstractAction GetSummaryRewardHideAction(IHideable containerStateView);

		/// <summary>
		/// Gets summary rewards fly action.
		/// </summary>
		/// <param name="rewardDestination"></param>
		/// <param name="containerStateView"></param>
		/// <param name="rewardView"></param>
		/// <param name="explosionStateView"></param>
		/// <param name="flyDurationMs"></param>
		/// <returns></returns>
		AbstractAction GetSummaryRewardsFlyAction(
			ContainerNode rewardDestination,
			IHideable containerStateView,
			Assets.IContentView rewardView,
			IBeeRewardExplosionStateView explosionStateView,
			int flyDurationMs);

		/// <summary>
		/// Gets additional rewards collection action.
		/// </summary>
		/// <param name="additionalRewardViews"></param>
		/// <param name="additionalMilestoneRewardComponent"></param>
		/// <returns></returns>
		AbstractAction GetAdditionalRewardsCollectionAction(
			IBeeAdditionalRewardView[] additionalRewardViews, 
			IBeeAdditionalMilestoneRewardComponent additionalMilestoneRewardComponent);

		/// <summary>
		/// Gets progress movement animation.
		/// </summary>
		/// <param name="progressBarNodes"></param>
		/// <param name="progressOffset"></param>
		/// <param name="durationMs"></param>
		/// <returns></returns>
		AbstractAction GetProgressMovementAnimationAction(
			IReadOnlyList<ProgressBarNode> progressBarNodes,
			float progressOffset,
			int durationMs);
	}
}
