using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomModules.Bee.Common.Models;
using BB.Bingo.RoomModules.Bee.MiniGame.Purchase;
using BB.Bingo.RoomModules.Bee.MiniGame.Views;
using BB.Bingo.RoomModules.Bee.Map.Views;
using BB.Bingo.RoomModules.Bee.PreRoundWidget;
using BB.Bingo.RoomModules.Bee.RoundFeatureBar.Views;
using BB.Bingo.RoomModules.Bee.RoundSummary.Views;
using BB.Features.Models.Rewards;
using Core;
using BB.Assets;

namespace BB.Bingo.RoomModules.Bee.Common
{
	/// <summary>
	/// Bee module view factory interface.
	/// </summary>
	internal interface IBeeViewsFactory
	{
		/// <summary>
		/// Creates pre round widget view asynchronoysly.
		/// </summary>
		/// <param name="livesCount"></param>
		/// <param name="milestoneModel"></param>
		/// <param name="currentMilestoneValue"></param>
		/// <param name="isLastMilestone"></param>
		/// <param name="isRewardsTooltipActive"></param>
		/// <param name="token"></param>
		/// <returns></returns>
		Task<OperationResult<IBeePreRoundWidgetView>> CreatePreRoundWidgetViewAsync(
			int livesCount, 
			BeeMilestoneModel milestoneModel,
			int currentMilestoneValue,
			bool isLastMilestone,
			bool isRewardsTooltipActive,
			CancellationToken token);

		/// <summary>
		/// Creates map view asynchronoysly.
		/// </summary>
		/// <param name="miniGameModel"></param>
		/// <param name="config"></param>
		/// <param name="isFastModeBoostActive"></param>
		/// <param name="token"></param>
		/// <returns></returns>
		Task<OperationResult<IBeeMapPopupView>> CreateMapViewAsync(
			BeeMiniGameModel miniGameModel, 
			BeeConfig config,
			bool isFastModeBoostActive,
			CancellationToken token);

		/// <summary>
		/// Creates mini game view asynchronoysly.
		/// </summary>
		/// <param name="miniGameModel"></param>
		/// <param name="config"></param>
		/// <param name="token"></param>
		/// <returns></returns>
		Task<OperationResult<IBeeMiniGameView>> CreateMiniGameViewAsync(
			BeeMiniGameModel miniGameModel,
			BeeConfig config,
			CancellationToken token);

		/// <summary>
		/// Creates round feature bar view asynchronously.
		/// </summary>
		/// <param name="modeIndex"></param>
		/// <param name="isFastModeBoostActive"></param>
		/// <param name="token"></param>
		/// <returns></returns>
		Task<OperationResult<IBeeRoundFeatureBarView>> CreateRoundProgressBarViewAsync(
			int modeIndex, 
			bool isFastModeBoostActive,
			CancellationToken token);

		/// <summary>
		/// Creates win state view asynchronoysly.
		/// </summary>
		/// <param name="isFastModeBoostActive"></param>
		/// <param name="token"></param>
		/// <returns></returns>
		Task<OperationResult<IBeeWinStateView>> CreateWinStateViewAsync(bool isFastModeBoostActive, CancellationToken token);

		/// <summary>
		/// Creates try again popup view asynchronoysly.
		/// </summary>
		/// <param name="livesCount"></param>
		/// <param name="isFastModeBoostActive"></param>
		/// <param name="token"></param>
		/// <returns></returns>
		Task<OperationResult<IBeeTryAgainPopupView>> CreateTryAgainPopupViewAsync(
			int livesCount, 
			bool isFastModeBoostActive,
			CancellationToken token);

		/// <summary>
		/// Creates reward container view asynchronoysly.
		/// </summary>
		/// <param name="token"></param>
		/// <returns></returns>
		Task<OperationResult<IBeeRewardContainerView>> CreateRewardContainerViewAsync(CancellationToken token);

		/// <summary>
		/// Creates chest reward container view asynchronoysly.
		/// </summary>
		/// <param name="token"></param>
		/// <returns></returns>
		Task<OperationResult<IBeeChestRewardContainerView>> CreateChestRewardContainerViewAsync(CancellationToken token);

		/// <summary>
		/// Creates progress state view asynchronoysly.
		/// </summary>
		/// <param name="isFastModeBoostActive"></param>
		/// <param name="token"></param>
		/// <returns></returns>
		Task<OperationResult<IBeeProgressStateView>> CreateProgressStateViewAsync(bool isFastModeBoostActive, CancellationToken token);
		
		/// <summary>
		/// Creates bingo animation view asynchronoysly.
		/// </summary>
		/// <param name="modeIndex"></param>
		/// <param name="isFastModeBoostActive"></param>
		/// <param name="token"></param>
		/// <returns></returns>
		Task<OperationResult<IBeeBingoAnimationView>> CreateBingoAnimationViewAsync(
			int modeIndex,
			bool isFastModeBoostActive,
			CancellationToken token);

		/// <summary>
		/// Creates lives replenishment view asynchronoysly.
		/// </summary>
		/// <param name="livesCount"></param>
		/// <param name="token"></param>
		/// <returns></returns>
		Task<OperationResult<IBeeLivesReplenishmentView>> CreateLivesReplenishmentViewAsync(
			int livesCount,
			CancellationToken token);

		/// <summary>
		/// Creates reward explosion state view asynchronoysly.
		/// </summary>
		/// <param name="token"></param>
		/// <returns></returns>
		Task<OperationResult<IBeeRewardExplosionStateView>> CreateRewardExplosionStateViewAsync(CancellationToken token);
		
		/// <summary>
		/// Creates bingo animation fly item view asynchronoysly.
		/// </summary>
		/// <param name="modeIndex"></param>
		/// <param name="isFastModeBoostActive"></param>
		/// <param name="token"></param>
		/// <returns></returns>
		Task<OperationResult<IBeeBingoAnimationFlyItemView>> CreateBingoAnimationFlyItemViewAsync(
			int modeIndex,
			bool isFastModeBoostActive,
			CancellationToken token);

		/// <summary>
		/// Creates purchase popup view asynchronoysly.
		/// </summary>
		/// <param name="purchaseView"></param>
		/// <param name="token"></param>
		/// <returns></returns>
		Task<OperationResult<IBeePurchasePopupView>> CreatePurchasePopupViewAsync(
			IContentView purchaseView,
			CancellationToken token);
		
		/// <summary>
		/// Creates reward containers state view asynchronoysly.
		/// </summary>
		/// <param name="isFastModeBoostActive"></param>
		/// <param name="token"></param>
		/// <returns></returns>
		Task<OperationResult<IBeeRewardContainersStateView>> CreateRewardContainersStateViewAsync(
			bool isFastModeBoostActive,
			CancellationToken token);

		/// <summary>
		/// Creates regular milestone reward views asynchronoysly.
		/// </summary>
		/// <param name="rewards"></param>
		/// <param name="token"></param>
		/// <returns></returns>
		Task<OperationResult<IContentView[]>> CreateRegularMilestoneRewardViewsAsync(
			IReadOnlyList<RewardModel> rewards, 
			CancellationToken token);

		/// <summary>
		/// Creates additional milestone view.
		/// </summary>
		/// <returns></returns>
		IBeeAdditionalMilestoneView CreateAdditionalMilestoneView();

		/// <summary>
		/// Creates additional reward view asynchronoysly.
		/// </summary>
		/// <param name="rewards"></param>
		/// <param name="token"></param>
		/// <returns></returns>
		Task<OperationResult<IBeeAdditionalRewardView[]>> CreateAdditionalRewardViewsAsync(
			IReadOnlyList<RewardModel> rewards, 
			CancellationToken token);

		/// <summary>
		/// Creates tutorial popup view asynchronously.
		/// </summary>
		/// <param name="token"></param>
		/// <returns></returns>
		Task<OperationResult<IBeeTutorialPopupView>> CreateTutorialPopupViewAsync(CancellationToken token);
	}
}
