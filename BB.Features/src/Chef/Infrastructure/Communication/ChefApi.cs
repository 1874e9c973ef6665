/*
 * Client-side gateway for the chef feature's server calls: each public method pairs a static
 * address with a lambda that builds the request DTO, then hands both to one of two injected
 * conveyors and returns the conveyor's task. Most calls go through IRequestConveyor with
 * ServerCommunicator-based addresses and carry the current session id; the three leaderboard calls
 * go through IZuulRequestConveyor with ZuulRpcAddress and send no session id. Because the session
 * id is read inside each lambda, its value is whatever ServerSession holds when the conveyor
 * invokes the factory, not when the method was called. The instance keeps only its three readonly
 * dependencies, and the static addresses are shared by every instance.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ApiCommunication.API.Infra.Communicators;
using ApiCommunication.API.Infra.Conveyor;
using ApiCommunication.Network;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Infrastructure.Communication.Dto;
using BB.Features.Chef.Infrastructure.Communication.Dto.Common;
using BB.Features.Chef.Infrastructure.Communication.Dto.Garden;
using BB.Features.Chef.Popup.Common;
using BB.Features.Communication;
using BB.Features.Communication.Common.Model;
using BB.Features.Zuul;
using Core.Http;
using Telrania.Http.Request;
using Newtonsoft.Json;

namespace BB.Features.Chef.Infrastructure.Communication {
    /// <summary>
    /// Stateless apart from the injected session and conveyors, so one instance can serve
    /// concurrent calls; every result and failure comes from the conveyor's task.
    /// </summary>
    class ChefApi : IChefApi
    {
        /// <summary>
        /// Kept as named constants, unlike the other method strings, because each is used twice:
        /// once to build its address and once in _trackableRpsMethods. Renaming one changes both
        /// uses together.
        /// </summary>
        private const string GetDataRpcMethod = "chef/getData";
        private const string GetLeaderBoardsRpcMethod = "api/v1/chef/leaderboards";
        private const string GetGardenRpcMethod = "chef/gardenGetData";
        
        /// <summary>
        /// Sent as methodAdded by PlantSeedsAsync; isViaInfoPopup chooses between the two.
        /// </summary>
        private const string AddedFromSeedInfoPopup = "seed info screen";
        private const string AddedFromSeedScreen = "seed screen";

        /// <summary>
        /// Static addresses are built once for the type, each with its own new ServerCommunicator,
        /// and are reused by every call and every ChefApi instance.
        /// </summary>
        private static readonly RpcAddress GetActiveRestaurantRpc =
            new RpcAddress(new ServerCommunicator(), "chef/getActiveRestaurant");

        private static readonly RpcAddress GetDataRpc = new RpcAddress(new ServerCommunicator(), GetDataRpcMethod);

        private static readonly RpcAddress CookRpc = new RpcAddress(new ServerCommunicator(), "chef/cook");
        
        private static readonly RpcAddress MultipleCookRpc = new RpcAddress(new ServerCommunicator(), "chef/cookMultiple");

        private static readonly RpcAddress CloseProcessRpc = new RpcAddress(new ServerCommunicator(), "chef/close");
        
        private static readonly RpcAddress GetTiersMapRpc = new RpcAddress(new ServerCommunicator(), "chef/getTiersMap");
        
        private static readonly RpcAddress GetTiersTableRpc = new RpcAddress(new ServerCommunicator(), "chef/getTiersTable");
        
        private static readonly RpcAddress CollectHourlyChestRpc = new RpcAddress(new ServerCommunicator(), "chef/hourlyChestCollect");
        
        private static readonly RpcAddress CollectPantryPassesIngredientsRpc = new RpcAddress(new ServerCommunicator(), "chef/collectPantryPassesIngredients");
        
        private static readonly RpcAddress TooltipImpressionRpc = new RpcAddress(new ServerCommunicator(), "chef/tooltipImpression");
        
        /// <summary>
        /// The two leaderboard reads use Zuul placement with the default HTTP method; the
        /// impression address below differs in placement (Marvin), uses POST and requires an API
        /// key.
        /// </summary>
        private static readonly ZuulRpcAddress GetLeaderBoardsRpc = new ZuulRpcAddress(GetLeaderBoardsRpcMethod, requestPlacement:RequestPlacement.Zuul);
        
        private static readonly ZuulRpcAddress GetCurrentLeaderBoardRpc = new ZuulRpcAddress("api/v1/chef/leaderboards/current", requestPlacement:RequestPlacement.Zuul);
        
        private static readonly ZuulRpcAddress LeaderBoardImpressionRpc = new ZuulRpcAddress("api/v1/chef/leaderboard-impressions", requestPlacement:RequestPlacement.Marvin, httpMethod: HttpMethod.POST, requireApiKey:true);
        
        private static readonly RpcAddress ShuffleIngredientRpc = new RpcAddress(new ServerCommunicator(), "chef/shuffle");
        
        private static readonly RpcAddress GetShuffleIngredientStepRpc = new RpcAddress(new ServerCommunicator(), "chef/getShuffleResponseByStepNumber");
        
        private static readonly RpcAddress GetGardenRpc = new RpcAddress(new ServerCommunicator(), GetGardenRpcMethod);
        
        private static readonly RpcAddress GetAutoWateringRpc = new RpcAddress(new ServerCommunicator(), "chef/autoWateringGetData");
        
        private static readonly RpcAddress GetGardenWateringRpc = new RpcAddress(new ServerCommunicator(), "chef/getWateringStatus");
        
        private static readonly RpcAddress ProcessGardenWateringRpc = new RpcAddress(new ServerCommunicator(), "chef/gardenWatering");
        
        private static readonly RpcAddress PlantSeedsRpc = new RpcAddress(new ServerCommunicator(), "chef/gardenBulkPlantSeedToSpot");
        
        private static readonly RpcAddress RemoveSeedRpc = new RpcAddress(new ServerCommunicator(), "chef/gardenCleanSpot");
        
        private static readonly RpcAddress CollectGardenIngredientRpc = new RpcAddress(new ServerCommunicator(), "chef/gardenCollectSpot");
        
        private static readonly RpcAddress CollectAllGardenIngredientsRpc = new RpcAddress(new ServerCommunicator(), "chef/gardenCollectAllSpots");
        
        private static readonly RpcAddress ImpressionRpc = new RpcAddress(new ServerCommunicator(), "chef/event");
        
        private static readonly RpcAddress GetUserIngredientsRpc = new RpcAddress(new ServerCommunicator(), "chef/getUserIngredients");

        private static readonly RpcAddress CollectMissionRewardsRpc =
            new RpcAddress(new ServerCommunicator(), "chef/missionRewardsCollect");
        
        private static readonly RpcAddress GetIngredientPopupRpc =
            new RpcAddress(new ServerCommunicator(), "chef/ingredientPopup");
        
        private static readonly RpcAddress GetAllFriendsIdsRpc =
            new RpcAddress(new ServerCommunicator(), "chef/getAllFriendsIds");
        
        private static readonly RpcAddress GetFriendsIGiftedIdsRpc =
            new RpcAddress(new ServerCommunicator(), "chef/getFriendsIdsWhoReceiveIngredientGift");
        
        private static readonly RpcAddress GetGiftedMeFriendsIdsRpc =
            new RpcAddress(new ServerCommunicator(), "chef/getFriendsIdsWhoSendIngredientGift");
        
        private static readonly RpcAddress GetCanGetIngredientFriendsIdsRpc =
            new RpcAddress(new ServerCommunicator(), "chef/getFriendsIdsForSend");

        private static readonly RpcAddress GetHasIngredientFriendsIdsRpc =
            new RpcAddress(new ServerCommunicator(), "chef/getFriendsIdsForRequest");
        
        private static readonly RpcAddress GetFriendsForRequestIngredientRpc =
            new RpcAddress(new ServerCommunicator(), "chef/getFriendsForRequestIngredientByIds");
        
        private static readonly RpcAddress GetFriendsForSendIngredientRpc =
            new RpcAddress(new ServerCommunicator(), "chef/getFriendsForSendIngredientByIds");

        private static readonly RpcAddress GetIngredientRequestsRpc =
            new RpcAddress(new ServerCommunicator(), "chef/getIngredientRequests");

        private static readonly RpcAddress GetIngredientRequestsCountRpc =
            new RpcAddress(new ServerCommunicator(), "chef/getIngredientRequestsCount");
        
        private static readonly RpcAddress RequestIngredientFromFriendsRpc =
            new RpcAddress(new ServerCommunicator(), "chef/requestIngredient");
        
        private static readonly RpcAddress SendIngredientToFriendsRpc =
            new RpcAddress(new ServerCommunicator(), "chef/sendIngredient");
        
        private static readonly RpcAddress AcceptIngredientRequestRpc =
            new RpcAddress(new ServerCommunicator(), "chef/acceptIngredientRequest");
        
        private static readonly RpcAddress DeclineIngredientRequestRpc =
            new RpcAddress(new ServerCommunicator(), "chef/declineIngredientRequest");
        
        private static readonly RpcAddress GetIngredientRequestsIndicationRpc =
            new RpcAddress(new ServerCommunicator(), "chef/getIngredientRequestsIndication");
        
        private static readonly RpcAddress DeclineTradeOfferRpc =
            new RpcAddress(new ServerCommunicator(), "chef/declineTradingOffer");
        
        private static readonly RpcAddress AcceptTradeOfferRpc =
            new RpcAddress(new ServerCommunicator(), "chef/acceptTradingOffer");

        /// <summary>
        /// Only these three method strings count as trackable. The set uses the default string
        /// comparer, so a match must be exact and case-sensitive.
        /// </summary>
        private static readonly HashSet<string> _trackableRpsMethods = new HashSet<string>
        {
            GetDataRpcMethod,
            GetLeaderBoardsRpcMethod,
            GetGardenRpcMethod
        };
        
        
        private readonly ServerSession _serverSession;
        private readonly IRequestConveyor _requestConveyor;
        private readonly IZuulRequestConveyor _zuulRequestConveyor;

        /// <summary>
        /// Dependencies are stored without null checks, so a null one fails only when a method
        /// first uses it.
        /// </summary>
        public ChefApi(ServerSession serverSession, IRequestConveyor requestConveyor, IZuulRequestConveyor zuulRequestConveyor) {
            _serverSession = serverSession;
            _requestConveyor = requestConveyor;
            _zuulRequestConveyor = zuulRequestConveyor;
        }

        /// <summary>
        /// Set membership test: "chef/getData" or "chef/gardenGetData" returns true, while
        /// "chef/cook" or "chef/getGardenData" returns false.
        /// </summary>
        public bool CheckIfTrackableRpcMethod(string rpcMethod) {
            return _trackableRpsMethods.Contains(rpcMethod);
        }
        
        /// <summary>
        /// Session-scoped only; unlike most calls it sends no restaurant id.
        /// </summary>
        public Task<ChefGetActiveRestaurantResponseDto> GetActiveRestaurantAsync() {
            return _requestConveyor.MakeRequestAsync<ChefGetActiveRestaurantResponseDto>(GetActiveRestaurantRpc, () => new ChefGetActiveRestaurantRequestDto {sid = _serverSession.SessionId});
        }
        
        /// <summary>
        /// chefId is sent as restaurantId, the same mapping used by every restaurant-scoped method
        /// in this class.
        /// </summary>
        public Task<ChefGetDataResponseDto> GetDataAsync(int chefId) {
            return _requestConveyor.MakeRequestAsync<ChefGetDataResponseDto>(GetDataRpc,
                () => new GetChefDataRequestDto {sid = _serverSession.SessionId, restaurantId = chefId});
        }

        /// <summary>
        /// The enum is sent as its numeric value, so renumbering ChefDishOpenSource changes what
        /// the server receives.
        /// </summary>
        public Task<ChefCookResponseDto> CookAsync(int chefId, int dishId, ChefDishOpenSource source) {
            return _requestConveyor.MakeRequestAsync<ChefCookResponseDto>(CookRpc,
                () => new ChefCookRequestDto {sid = _serverSession.SessionId, restaurantId = chefId, dishId = dishId, source = (int)source});
        }
        
        /// <summary>
        /// Same payload fields as CookAsync; only the address, request type and response type
        /// differ.
        /// </summary>
        public Task<ChefMultipleCookResponseDto> MultipleCookAsync(int chefId, int dishId, ChefDishOpenSource source) {
            return _requestConveyor.MakeRequestAsync<ChefMultipleCookResponseDto>(MultipleCookRpc,
                () => new ChefMultipleCookRequestDto() {sid = _serverSession.SessionId, restaurantId = chefId, dishId = dishId, source = (int)source});
        }

        /// <summary>
        /// raisedEvents is cast to ints and copied into an array inside the factory. Enumeration
        /// therefore happens when the conveyor runs the lambda, and runs again on each further
        /// invocation. A null sequence throws there, not when this method is called.
        /// </summary>
        public Task<ChefCloseResponseDto> ProcessCloseAsync(int chefId, IEnumerable<ChefImpressionEventType> raisedEvents) {
            return _requestConveyor.MakeRequestAsync<ChefCloseResponseDto>(CloseProcessRpc, () =>
                new ProcessChefCloseRequestDto {sid = _serverSession.SessionId, restaurantId = chefId, events = raisedEvents.Cast<int>().ToArray()});
        }
        
        /// <summary>
        /// Sends only the session id; GetTiersTableAsync does the same through a different request
        /// type and address.
        /// </summary>
        public Task<ChefGetTiersMapResponseDto> GetTiersMapAsync() {
            return _requestConveyor.MakeRequestAsync<ChefGetTiersMapResponseDto>(GetTiersMapRpc, () => new ChefGetTiersDataRequestDto {sid = _serverSession.SessionId});
        }
        
        /// <summary>
        /// Counterpart of GetTiersMapAsync with its own request and response types.
        /// </summary>
        public Task<ChefGetTiersTableResponseDto> GetTiersTableAsync() {
            return _requestConveyor.MakeRequestAsync<ChefGetTiersTableResponseDto>(GetTiersTableRpc, () => new ChefGetTiersBenefitsDataRequestDto {sid = _serverSession.SessionId});
        }

        /// <summary>
        /// One restaurant-scoped call with no other inputs; what is collected is decided by the
        /// server.
        /// </summary>
        public Task<ChefCollectHourlyChestResponseDto> CollectHourlyChestAsync(int chefId) {
            return _requestConveyor.MakeRequestAsync<ChefCollectHourlyChestResponseDto>(CollectHourlyChestRpc, () =>
                new ChefCollectHourlyChestRequestDto {sid = _serverSession.SessionId, restaurantId = chefId});
        }

        /// <summary>
        /// The caller's ingredients array is placed in the DTO by reference. Changing it before the
        /// factory runs changes what is sent.
        /// </summary>
        public Task<CollectPantryPassesIngredientsResponseDto> CollectPantryPassesIngredientsAsync(int chefId,
            IngredientRequestDto[] ingredients)  {
            return _requestConveyor.MakeRequestAsync<CollectPantryPassesIngredientsResponseDto>(CollectPantryPassesIngredientsRpc,
                () => new CollectPantryPassesIngredientsRequestDto {
                    sid = _serverSession.SessionId, restaurantId = chefId, ingredients = ingredients
                });
        }

        /// <summary>
        /// The response is typed as object and the result is dropped, so callers can only await
        /// completion or failure.
        /// </summary>
        public Task SendTooltipImpressionAsync(int chefId, string impressionType) {
            return _requestConveyor.MakeRequestAsync<object>(TooltipImpressionRpc, () => new ChefTooltipImpressionRequestDto {
                sid = _serverSession.SessionId, restaurantId = chefId, impression = impressionType});
        }

        /// <summary>
        /// The request has no fields and no session id; identifying the user is left to the Zuul
        /// conveyor.
        /// </summary>
        public Task<ChefLeaderBoardsResponse> GetLeaderBoardsAsync()
        {
            return _zuulRequestConveyor.MakeRequestAsync<ChefLeaderBoardsResponse>(GetLeaderBoardsRpc, () => new ChefLeaderBoardsRequest());
        }

        /// <summary>
        /// Same empty request and response type as GetLeaderBoardsAsync, sent to the "current"
        /// address.
        /// </summary>
        public Task<ChefLeaderBoardsResponse> GetCurrentLeaderBoardAsync() {
            return _zuulRequestConveyor.MakeRequestAsync<ChefLeaderBoardsResponse>(GetCurrentLeaderBoardRpc, () => new ChefLeaderBoardsRequest());
        }

        /// <summary>
        /// The body is deserialized as GatewayZuulErrorResponse but returned as a plain Task, so
        /// callers see only completion or failure.
        /// </summary>
        public Task SendLeaderBoardImpressionAsync(int leaderBoardType, int rank)
        {
            return _zuulRequestConveyor.MakeRequestAsync<GatewayZuulErrorResponse>(LeaderBoardImpressionRpc,
                () => new ChefLeaderBoardImpressionRequestDto()
                {
                    leaderboardType = leaderBoardType,
                    rank = rank
                });
        }

        /// <summary>
        /// chestUuid goes into stagedChestUuid, and ingredientAmount is a long, so amounts above
        /// the int range are accepted.
        /// </summary>
        public Task<ChefIngredientShuffleResponse> ShuffleIngredientAsync(int chefId, int ingredientId, string chestUuid,
            long ingredientAmount) {
            
            return _requestConveyor.MakeRequestAsync<ChefIngredientShuffleResponse>(ShuffleIngredientRpc,
                () =>
                {
                    return new ChefIngredientShuffleRequest()
                    {
                        sid = _serverSession.SessionId, 
                        restaurantId = chefId,
                        ingredientId = ingredientId,
                        stagedChestUuid = chestUuid,
                        ingredientAmount = ingredientAmount
                    };
                });
        }

        /// <summary>
        /// Uses the same response type as ShuffleIngredientAsync; the chest uuid plus stepNumber
        /// select which stored shuffle step the server returns.
        /// </summary>
        public Task<ChefIngredientShuffleResponse> GetShuffleIngredientStepAsync(int chefId, string chestUuid,
            int stepNumber) {
            
            return _requestConveyor.MakeRequestAsync<ChefIngredientShuffleResponse>(GetShuffleIngredientStepRpc,
                () =>
                {
                    return new ChefIngredientShuffleStepRequest()
                    {
                        sid = _serverSession.SessionId, 
                        restaurantId = chefId,
                        stagedChestUuid = chestUuid,
                        stepNumber = stepNumber
                    };
                });
        }


        #region Garden
        
        /// <summary>
        /// Shares its request and response types with GetAutoWateringAsync; the two differ only in
        /// address.
        /// </summary>
        public Task<ChefGetGardenResponseDto> GetGardenAsync(int chefId) {
            return _requestConveyor.MakeRequestAsync<ChefGetGardenResponseDto>(GetGardenRpc,
                () => new ChefGetGardenRequestDto { sid = _serverSession.SessionId, restaurantId = chefId});
        }
        
        /// <summary>
        /// The same garden DTOs are reused, so callers read auto-watering data from a
        /// ChefGetGardenResponseDto.
        /// </summary>
        public Task<ChefGetGardenResponseDto> GetAutoWateringAsync(int chefId) {
            return _requestConveyor.MakeRequestAsync<ChefGetGardenResponseDto>(GetAutoWateringRpc,
                () => new ChefGetGardenRequestDto { sid = _serverSession.SessionId, restaurantId = chefId});
        }

        /// <summary>
        /// Reads the watering status only; ProcessGardenWateringAsync is the call that performs
        /// watering.
        /// </summary>
        public Task<ChefGetGardenWateringResponseDto> GetGardenWateringAsync(int chefId) {
            return _requestConveyor.MakeRequestAsync<ChefGetGardenWateringResponseDto>(GetGardenWateringRpc,
                () => new ChefGetGardenWateringRequestDto { sid = _serverSession.SessionId, restaurantId = chefId});
        }

        /// <summary>
        /// Same restaurant-only payload as the status read, but it goes to the watering action
        /// address.
        /// </summary>
        public Task<ChefProcessGardenWateringResponseDto> ProcessGardenWateringAsync(int chefId) {
            return _requestConveyor.MakeRequestAsync<ChefProcessGardenWateringResponseDto>(ProcessGardenWateringRpc,
                () => new ChefProcessGardenWateringRequestDto { sid = _serverSession.SessionId, restaurantId = chefId});
        }

        /// <summary>
        /// Example: isViaInfoPopup true sends "seed info screen", and false sends "seed screen".
        /// spotIds and isSelectAll are forwarded unchanged, so one call can plant the same seed on
        /// several spots.
        /// </summary>
        public Task<ChefPlantSeedsResponseDto> PlantSeedsAsync(int chefId, int[] spotIds, int seedId, bool isViaInfoPopup, bool isSelectAll) {
            return _requestConveyor.MakeRequestAsync<ChefPlantSeedsResponseDto>(PlantSeedsRpc,
                () => new ChefPlantSeedsRequestDto { 
                    sid = _serverSession.SessionId, 
                    restaurantId = chefId, 
                    spotIds = spotIds, 
                    seedId = seedId,
                    methodAdded = isViaInfoPopup ? AddedFromSeedInfoPopup : AddedFromSeedScreen,
                    isSelectAll = isSelectAll
                });
        }
        
        /// <summary>
        /// Clears a single spot; there is no bulk counterpart in this class.
        /// </summary>
        public Task<ChefRemoveSeedResponseDto> RemoveSeedAsync(int chefId, int spotId) {
            return _requestConveyor.MakeRequestAsync<ChefRemoveSeedResponseDto>(RemoveSeedRpc,
                () => new ChefRemoveSeedRequestDto { sid = _serverSession.SessionId, restaurantId = chefId, spotId = spotId});
        }

        /// <summary>
        /// Targets one spot, with isCollectAllAvailable forwarded as a flag.
        /// CollectAllGardenIngredientsAsync is the separate call that takes no spot at all.
        /// </summary>
        public Task<ChefCollectGardenIngredientResponseDto> CollectGardenIngredientAsync(int chefId, int spotId,
            bool isCollectAllAvailable) {
            return _requestConveyor.MakeRequestAsync<ChefCollectGardenIngredientResponseDto>(CollectGardenIngredientRpc,
                () => new ChefCollectGardenIngredientRequestDto { sid = _serverSession.SessionId, restaurantId = chefId,
                    spotId = spotId, isCollectAllAvailable = isCollectAllAvailable});
        }

        /// <summary>
        /// Restaurant-only payload; which spots are collected is decided by the server.
        /// </summary>
        public Task<ChefCollectAllGardenIngredientsResponseDto> CollectAllGardenIngredientsAsync(int chefId) {
            return _requestConveyor.MakeRequestAsync<ChefCollectAllGardenIngredientsResponseDto>(CollectAllGardenIngredientsRpc,
                () => new ChefCollectAllGardenIngredientsRequestDto { sid = _serverSession.SessionId, restaurantId = chefId});
        }
        
        #endregion

        /// <summary>
        /// The impressions array is sent as events. Like the tooltip impression, the response is
        /// typed as object and discarded.
        /// </summary>
        public Task SendImpressionAsync(int chefId, ChefImpressionDto[] impressions) {
            return _requestConveyor.MakeRequestAsync<object>(ImpressionRpc, () => new ChefSendImpressionRequestDto {
                sid = _serverSession.SessionId, restaurantId = chefId, events = impressions});
        }

        /// <summary>
        /// Restaurant-scoped read with no other inputs.
        /// </summary>
        public Task<ChefGetUserIngredientsResponseDto> GetUserIngredientsAsync(int chefId) {
            return _requestConveyor.MakeRequestAsync<ChefGetUserIngredientsResponseDto>(GetUserIngredientsRpc,
                () => new ChefGetUserIngredientsRequestDto {sid = _serverSession.SessionId, restaurantId = chefId});
        }

        /// <summary>
        /// Unlike CookAsync, source here is a raw int and is sent exactly as given.
        /// </summary>
        public Task<ChefCollectMissionRewardsResponseDto> CollectMissionRewardsAsync(int chefId, int source) {
            return _requestConveyor.MakeRequestAsync<ChefCollectMissionRewardsResponseDto>(CollectMissionRewardsRpc,
                () => new ChefCollectMissionRewardsRequestDto {sid = _serverSession.SessionId, restaurantId = chefId, source = source});
        }

        /// <summary>
        /// Sends ingredientId with the restaurant id to fetch the data for one ingredient's popup.
        /// </summary>
        public Task<ChefGetIngredientPopupResponseDto> GetIngredientPopupDataAsync(int chefId, int ingredientId) {
            return _requestConveyor.MakeRequestAsync<ChefGetIngredientPopupResponseDto>(GetIngredientPopupRpc,
                () => new ChefGetIngredientPopupRequestDto {sid = _serverSession.SessionId, restaurantId = chefId, ingredientId = ingredientId});
        }

        /// <summary>
        /// The five friend-id lookups share one request and response type. This one and the two
        /// gift lookups below leave ingredientId unassigned and filter only by search.
        /// </summary>
        public Task<ChefGetFriendsIdsResponseDto> GetAllFriendsIdsAsync(int chefId, string search) {
            return _requestConveyor.MakeRequestAsync<ChefGetFriendsIdsResponseDto>(GetAllFriendsIdsRpc,
                () => new ChefGetFriendsIdsRequestDto {sid = _serverSession.SessionId, restaurantId = chefId, search = search});
        }
        
        /// <summary>
        /// Same payload as GetAllFriendsIdsAsync; only the address differs, which picks friends who
        /// sent gifts to the user.
        /// </summary>
        public Task<ChefGetFriendsIdsResponseDto> GetGiftedMeFriendsIdsAsync(int chefId, string search) {
            return _requestConveyor.MakeRequestAsync<ChefGetFriendsIdsResponseDto>(GetGiftedMeFriendsIdsRpc,
                () => new ChefGetFriendsIdsRequestDto {sid = _serverSession.SessionId, restaurantId = chefId, search = search});
        }

        /// <summary>
        /// Mirror of GetGiftedMeFriendsIdsAsync, going to the address for friends who received the
        /// user's gifts.
        /// </summary>
        public Task<ChefGetFriendsIdsResponseDto> GetFriendsIGiftedIdsAsync(int chefId, string search) {
            return _requestConveyor.MakeRequestAsync<ChefGetFriendsIdsResponseDto>(GetFriendsIGiftedIdsRpc,
                () => new ChefGetFriendsIdsRequestDto {sid = _serverSession.SessionId, restaurantId = chefId, search = search});
        }
        
        /// <summary>
        /// Adds ingredientId to the shared payload and goes to the "ForSend" address.
        /// </summary>
        public Task<ChefGetFriendsIdsResponseDto> GetCanGetIngredientFriendsIdsAsync(int chefId, int ingredientId, string search) {
            return _requestConveyor.MakeRequestAsync<ChefGetFriendsIdsResponseDto>(GetCanGetIngredientFriendsIdsRpc,
                () => new ChefGetFriendsIdsRequestDto {
                    sid = _serverSession.SessionId, restaurantId = chefId, ingredientId = ingredientId, search = search});
        }
        
        /// <summary>
        /// Same payload as GetCanGetIngredientFriendsIdsAsync, but goes to the "ForRequest"
        /// address.
        /// </summary>
        public Task<ChefGetFriendsIdsResponseDto> GetHasIngredientFriendsIdsAsync(int chefId, int ingredientId, string search) {
            return _requestConveyor.MakeRequestAsync<ChefGetFriendsIdsResponseDto>(GetHasIngredientFriendsIdsRpc,
                () => new ChefGetFriendsIdsRequestDto {
                    sid = _serverSession.SessionId, restaurantId = chefId, ingredientId = ingredientId, search = search});
        }
        
        /// <summary>
        /// Delegates to the shared helper, with the request-ingredient address as the only
        /// difference from GetFriendsForSendIngredientAsync.
        /// </summary>
        public Task<ChefGetFriendsForGiftingIngredientResponseDto> GetFriendsForRequestIngredientAsync(int chefId, int ingredientId, string[] friendsIds) {
            
            return GetFriendsForGiftingIngredientAsync(GetFriendsForRequestIngredientRpc, chefId, ingredientId, friendsIds);
        }

        /// <summary>
        /// Shared by the request and send variants. The rpc argument alone chooses the endpoint,
        /// and the payload shape is identical for both.
        /// </summary>
        private Task<ChefGetFriendsForGiftingIngredientResponseDto> GetFriendsForGiftingIngredientAsync(
            RpcAddress rpc, int chefId, int ingredientId, string[] friendsIds) {
            return _requestConveyor.MakeRequestAsync<ChefGetFriendsForGiftingIngredientResponseDto>(rpc,
                () => new ChefGetFriendsForGiftingIngredientRequestDto {
                    sid = _serverSession.SessionId, restaurantId = chefId, ingredientId = ingredientId, friendsIds = friendsIds});
        }

        /// <summary>
        /// Uses the same helper and payload as the request variant, sent to the send-ingredient
        /// address.
        /// </summary>
        public Task<ChefGetFriendsForGiftingIngredientResponseDto> GetFriendsForSendIngredientAsync(int chefId, int ingredientId, string[] friendsIds) {
            return GetFriendsForGiftingIngredientAsync(GetFriendsForSendIngredientRpc, chefId, ingredientId, friendsIds);
        }
        
        /// <summary>
        /// The friendIds parameter is sent under the DTO field friendsIds.
        /// </summary>
        public Task<ChefRequestIngredientFromFriendsResponse> RequestIngredientFromFriendsAsync(int chefId, int ingredientId, string[] friendIds) {
            return _requestConveyor.MakeRequestAsync<ChefRequestIngredientFromFriendsResponse>(RequestIngredientFromFriendsRpc, 
                () => new ChefRequestIngredientFromFriendsRequestDto {sid = _serverSession.SessionId, restaurantId = chefId, ingredientId = ingredientId, friendsIds = friendIds});
        }

        /// <summary>
        /// platform is always SendIngredientPlatform.Chef as an int; message is forwarded as given.
        /// </summary>
        public Task<ChefSendIngredientToFriendsResponse> SendIngredientToFriendsAsync(int chefId, int ingredientId, string[] friendIds, string message) {
            return _requestConveyor.MakeRequestAsync<ChefSendIngredientToFriendsResponse>(SendIngredientToFriendsRpc, 
                () => new ChefSendIngredientToFriendsRequestDto {sid = _serverSession.SessionId, restaurantId = chefId, ingredientId = ingredientId, friendsIds = friendIds, platform = (int)SendIngredientPlatform.Chef, message = message});
        }

        /// <summary>
        /// Identified only by requestId and session; no restaurant id is sent.
        /// </summary>
        public Task<ChefAcceptIngredientRequestResponseDto> AcceptIngredientRequestAsync(string requestId) {
            return _requestConveyor.MakeRequestAsync<ChefAcceptIngredientRequestResponseDto>(AcceptIngredientRequestRpc, 
                () => new  ChefIngredientRequestRequestDto {sid = _serverSession.SessionId, requestId = requestId});
        }

        /// <summary>
        /// Same payload as AcceptIngredientRequestAsync; the response is typed as object and
        /// discarded.
        /// </summary>
        public Task DeclineIngredientRequestAsync(string requestId) {
            return _requestConveyor.MakeRequestAsync<object>(DeclineIngredientRequestRpc, 
                () => new ChefIngredientRequestRequestDto {sid = _serverSession.SessionId, requestId = requestId});
        }

        /// <summary>
        /// Passes the method group as the factory, so each invocation builds a new session-only
        /// AuthenticatedRequest.
        /// </summary>
        public Task<ChefGetIngredientRequestsResponseDto> GetIngredientRequestsAsync() {
            return _requestConveyor.MakeRequestAsync<ChefGetIngredientRequestsResponseDto>(GetIngredientRequestsRpc, CreateAuthenticatedRequestFunc);
        }

        /// <summary>
        /// Despite its name, this calls the request-count address and returns the count DTO.
        /// </summary>
        public Task<ChefGetIngredientRequestsCountResponseDto> GetHelpFriendsButtonDataAsync() {
            return _requestConveyor.MakeRequestAsync<ChefGetIngredientRequestsCountResponseDto>(GetIngredientRequestsCountRpc, CreateAuthenticatedRequestFunc);
        }

        /// <summary>
        /// Same session-only factory as the two calls above, sent to the indication address.
        /// </summary>
        public Task<ChefGetIngredientRequestsIndicationResponseDto> GetIngredientRequestsIndicationAsync() {
            return _requestConveyor.MakeRequestAsync<ChefGetIngredientRequestsIndicationResponseDto>(GetIngredientRequestsIndicationRpc, CreateAuthenticatedRequestFunc);
        }

        /// <summary>
        /// Returns the base status DTO rather than a decline-specific type.
        /// </summary>
        public Task<ChefStatusResponseDtoBase> DeclineTradeOfferAsync(int chefId) {
            return _requestConveyor.MakeRequestAsync<ChefStatusResponseDtoBase>(DeclineTradeOfferRpc, 
                () => new ChefDeclineTradeOfferRequestDto {sid = _serverSession.SessionId, restaurantId = chefId});
        }

        /// <summary>
        /// rewardIndex is sent as rewardNumber without any offset, so the caller's numbering
        /// reaches the server unchanged.
        /// </summary>
        public Task<ChefAcceptTradeOfferResponseDto> AcceptTradeOfferAsync(int chefId, int rewardIndex) {
            return _requestConveyor.MakeRequestAsync<ChefAcceptTradeOfferResponseDto>(AcceptTradeOfferRpc, 
                () => new ChefAcceptTradeOfferRequestDto {sid = _serverSession.SessionId, restaurantId = chefId, rewardNumber = rewardIndex});
        }

        /// <summary>
        /// Shared factory for calls whose only field is the session id; the id is read each time
        /// the factory runs.
        /// </summary>
        private AuthenticatedRequest CreateAuthenticatedRequestFunc() {
            return new AuthenticatedRequest() {
                sid = _serverSession.SessionId
            };
        }
    }
}
