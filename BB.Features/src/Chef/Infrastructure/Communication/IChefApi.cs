/*
 * Declares the chef feature's raw server calls. Each method takes plain ids and flags and returns
 * a task of a response DTO, or a bare Task where no response value is returned. The calls cover
 * the restaurant and its data, cooking, the tier map and table, chests, the garden, leaderboards,
 * ingredient shuffling, friend gifting and trade offers. Most calls take the chef id explicitly,
 * while the active-restaurant, tier, leaderboard and ingredient-request calls take none.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Infrastructure.Communication.Dto;
using BB.Features.Chef.Infrastructure.Communication.Dto.Common;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Infrastructure.Communication.Dto.Garden;

namespace BB.Features.Chef.Infrastructure.Communication
{
	internal interface IChefApi
	{
		/// <summary>
		/// This is a synchronous check on an RPC method name, unlike every other member, which
		/// returns a task.
		/// </summary>
		bool CheckIfTrackableRpcMethod(string rpcMethod);

		Task<ChefGetActiveRestaurantResponseDto> GetActiveRestaurantAsync();

		Task<ChefGetDataResponseDto> GetDataAsync(int chefId);

		/// <summary>
		/// Single and multiple cook take the same arguments and differ only in the response DTO
		/// type they return.
		/// </summary>
		Task<ChefCookResponseDto> CookAsync(int chefId, int dishId, ChefDishOpenSource source);

		Task<ChefMultipleCookResponseDto> MultipleCookAsync(int chefId, int dishId, ChefDishOpenSource source);

		/// <summary>
		/// Carries the collection of raised impression event types along with the close call for
		/// this chef.
		/// </summary>
		Task<ChefCloseResponseDto> ProcessCloseAsync(int chefId, IEnumerable<ChefImpressionEventType> raisedEvents);

		Task<ChefGetTiersMapResponseDto> GetTiersMapAsync();

		Task<ChefGetTiersTableResponseDto> GetTiersTableAsync();

		Task<ChefCollectHourlyChestResponseDto> CollectHourlyChestAsync(int chefId);

		Task<CollectPantryPassesIngredientsResponseDto> CollectPantryPassesIngredientsAsync(int chefId,
			IngredientRequestDto[] ingredients);

		Task SendTooltipImpressionAsync(int chefId, string impressionType);

		Task<ChefLeaderBoardsResponse> GetLeaderBoardsAsync();

		Task<ChefLeaderBoardsResponse> GetCurrentLeaderBoardAsync();

		Task SendLeaderBoardImpressionAsync(int leaderBoardType, int rank);

		/// <summary>
		/// The step query below reuses the chest uuid with a step number and returns the same
		/// response type, so both replies can be read the same way.
		/// </summary>
		Task<ChefIngredientShuffleResponse> ShuffleIngredientAsync(int chefId, int ingredientId, string chestUuid,
			long ingredientAmount);

		Task<ChefIngredientShuffleResponse> GetShuffleIngredientStepAsync(int chefId, string chestUuid, int stepNumber);

		Task<ChefGetGardenResponseDto> GetGardenAsync(int chefId);

		Task<ChefGetGardenResponseDto> GetAutoWateringAsync(int chefId);

		Task<ChefGetGardenWateringResponseDto> GetGardenWateringAsync(int chefId);

		Task<ChefProcessGardenWateringResponseDto> ProcessGardenWateringAsync(int chefId);

		/// <summary>
		/// Plants one seed type into several spots in one call; the two flags record whether the
		/// request came through the info popup and whether select-all was used.
		/// </summary>
		Task<ChefPlantSeedsResponseDto> PlantSeedsAsync(
			int chefId,
			int[] spotIds,
			int seedId,
			bool isViaInfoPopup,
			bool isSelectAll
		);

		Task<ChefRemoveSeedResponseDto> RemoveSeedAsync(int chefId, int spotId);

		Task<ChefCollectGardenIngredientResponseDto> CollectGardenIngredientAsync(int chefId, int spotId,
			bool isCollectAllAvailable);

		Task<ChefCollectAllGardenIngredientsResponseDto> CollectAllGardenIngredientsAsync(int chefId);

		Task SendImpressionAsync(int chefId, ChefImpressionDto[] impressions);

		Task<ChefGetUserIngredientsResponseDto> GetUserIngredientsAsync(int chefId);

		Task<ChefCollectMissionRewardsResponseDto> CollectMissionRewardsAsync(int chefId, int source);

		Task<ChefGetIngredientPopupResponseDto> GetIngredientPopupDataAsync(int chefId, int ingredientId);

		/// <summary>
		/// The five friend-id queries share a free-text search string, and the last two also narrow
		/// by ingredient id.
		/// </summary>
		Task<ChefGetFriendsIdsResponseDto> GetAllFriendsIdsAsync(int chefId, string search);

		Task<ChefGetFriendsIdsResponseDto> GetGiftedMeFriendsIdsAsync(int chefId, string search);

		Task<ChefGetFriendsIdsResponseDto> GetFriendsIGiftedIdsAsync(int chefId, string search);

		Task<ChefGetFriendsIdsResponseDto> GetCanGetIngredientFriendsIdsAsync(int chefId, int ingredientId,
			string search);

		Task<ChefGetFriendsIdsResponseDto> GetHasIngredientFriendsIdsAsync(int chefId, int ingredientId, string search);

		/// <summary>
		/// This and the send variant below both take an ingredient id plus an array of friend ids
		/// and return the same DTO type.
		/// </summary>
		Task<ChefGetFriendsForGiftingIngredientResponseDto> GetFriendsForRequestIngredientAsync(
			int chefId,
			int ingredientId,
			string[] friendsIds
		);

		Task<ChefGetFriendsForGiftingIngredientResponseDto> GetFriendsForSendIngredientAsync(
			int chefId,
			int ingredientId,
			string[] friendsIds
		);

		Task<ChefGetIngredientRequestsResponseDto> GetIngredientRequestsAsync();

		Task<ChefGetIngredientRequestsCountResponseDto> GetHelpFriendsButtonDataAsync();

		Task<ChefRequestIngredientFromFriendsResponse> RequestIngredientFromFriendsAsync(int chefId,
			int ingredientId, string[] friendIds);

		/// <summary>
		/// Differs from the request call by also carrying a message string with the friend ids.
		/// </summary>
		Task<ChefSendIngredientToFriendsResponse> SendIngredientToFriendsAsync(int chefId, int ingredientId,
			string[] friendIds, string message);

		/// <summary>
		/// Incoming ingredient requests are answered by a request id string rather than a chef id,
		/// and declining returns no response value.
		/// </summary>
		Task<ChefAcceptIngredientRequestResponseDto> AcceptIngredientRequestAsync(string requestId);

		Task DeclineIngredientRequestAsync(string requestId);

		Task<ChefGetIngredientRequestsIndicationResponseDto> GetIngredientRequestsIndicationAsync();

		/// <summary>
		/// Declining a trade offer returns only the common status DTO, while accepting picks one
		/// reward by index.
		/// </summary>
		Task<ChefStatusResponseDtoBase> DeclineTradeOfferAsync(int chefId);

		Task<ChefAcceptTradeOfferResponseDto> AcceptTradeOfferAsync(int chefId, int rewardIndex);
	}
}
