/*
 * Declares the analytics events the chef feature can report. Every method returns void, so callers
 * report an event without awaiting anything. Most methods take a chef id, and many also take the
 * tier id and cook state current at the time. Two overload pairs exist: room tip impressions, for
 * garden or dish tip models, and flow notices, with or without a message. The two timing methods
 * split a load into downloaded and total resource counts plus separate durations in seconds for
 * downloading, CPU work and API requests.
 */
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.External.Tips.Models;
using BB.Features.Chef.Infrastructure.Monitoring;
using BB.Features.Chef.Popup;
using BB.Features.Chef.Popup.Common;

namespace BB.Features.Chef.Infrastructure.Analytics
{
	public interface IChefImpressionsAnalytics
	{
		void SendCategoryOpenedImpression(int chefId, int category, CookStateType cookState, int tierId);

		void SendDishOpenedImpression(int chefId, int dish, CookStateType cookState, int tierId);

		void SendSpecialOpenedImpression(int chefId, int dish, CookStateType cookState, int tierId);

		void SendMissingIngredientIndicationShowedImpression(int chefId, int dishId);

		void SendRoomTipOpenedImpression(ChefGardenExternalTipModel tipModel, int cityId, string roundId);

		void SendRoomTipOpenedImpression(ChefDishExternalTipModel tipModel, int cityId, string roundId);

		void SendCollectPopupTipOpenedImpression(int chefId, int dishId, ChefIndicator indicator, int multiplierPercent, int ruleId, int tierId);

		void SendFeaturedDockChestReadyToBeCollected(int chefId, int tierId);

		void SendTiersButtonChestReadyToBeCollected(int chefId, int tierId);

		void SendLeaderBoardClosestFriendTipOpened(int chefId);

		void SendBcsMissionsProgressionTipReadyToCollectImpression(int chefId, int cityId, string roundId);

		void SendNewSeedAndSpotAvailableTooltipImpression(int chefId, int tierId, int category);

		void SendChefFlowNotice(int chefId, ChefFlow flow, ChefFlowAction action);

		void SendChefFlowNotice(int chefId, ChefFlow flow, ChefFlowAction action, string message);

		/// <summary>
		/// The last float is the overall opening time, reported next to the three component
		/// durations.
		/// </summary>
		void SendChefOpeningAnalytics(
			int chefId,
			ChefLink chefLink,
			ChefPage openedChefPage,
			ChefOpeningType openingType,
			bool isTutorialActive,
			int downloadedResourcesCount,
			int totalResourcesCount,
			float resourcesDownloadingDurationSec,
			float cpuLoadingOperationsDurationSec,
			float apiRequestsDurationSec,
			float chefOpeningDurationSec);

		/// <summary>
		/// Uses the same timing breakdown as the opening event, but is keyed by the page left and
		/// the page entered instead of the opening link and type.
		/// </summary>
		void SendPageSwitched(
			int chefId,
			ChefPage fromPage,
			ChefPage toPage,
			int downloadedResourcesCount,
			int totalResourcesCount,
			float resourcesDownloadingDurationSec,
			float cpuLoadingOperationsDurationSec,
			float apiRequestsDurationSec,
			float durationSec);
	}
}
