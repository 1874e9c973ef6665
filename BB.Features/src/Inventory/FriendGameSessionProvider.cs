/*
 * Builds the friend GameSession that the inventory uses and picks one of two network paths from
 * the social network settings. When the relations feature is active, it requests a friends-center
 * inventory response from the communication service. A second flag chooses between the V2 call and
 * the older call. From that one response it fills both GameSession and the shared InventoryInfo
 * relations and invitation status. Otherwise it fetches friend info from the friends API through
 * an execution strategy built per call, with connection-lost and error popup steps. On
 * cancellation, either path returns Cancelled before touching GameSession or InventoryInfo.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Bsn;
using BB.Features.Communication;
using BB.Features.Communication.Friends;
using BB.Features.Communication.Friends.Dto;
using BB.Features.ErrorHandling;
using BB.Features.SocialNetwork.Friends;
using BB.Features.SocialNetwork.Friends.Communication;
using Core;
using Core.Utils;

namespace BB.Features.Inventory
{
    public class FriendGameSessionProvider : IGameSessionProvider
    {
        private readonly IFriendsApi _friendsApi;
        private readonly IGameSessionFactory _gameSessionFactory;
        private readonly ISocialNetworkFriendsCommunicationService _friendsCommunicationService;
        private readonly IBingoSocialNetworkSettings _bsnSettings;
        /// <summary>
        /// Shared inventory state. This provider writes Relations and InvitationStatus into it only
        /// on the relations path, so on the other path those values keep whatever they held before.
        /// </summary>
        private readonly InventoryInfo _inventoryInfo;
        private readonly ISocialNetworkFriendsDataConverter _friendsDataConverter;
        /// <summary>
        /// Invoked once per InitializeAsync call on the non-relations path, so every fetch gets a
        /// freshly built strategy instead of sharing one.
        /// </summary>
        private readonly System.Func<INetworkExecutionStrategyBuilder> _executionStrategyBuilderFactory;

        public FriendGameSessionProvider(IFriendsApi friendsApi,
            IGameSessionFactory gameSessionFactory,
            ISocialNetworkFriendsCommunicationService friendsCommunicationService,
            IBingoSocialNetworkSettings bsnSettings,
            InventoryInfo inventoryInfo,
            ISocialNetworkFriendsDataConverter friendsDataConverter,
            System.Func<INetworkExecutionStrategyBuilder> executionStrategyBuilderFactory)
        {
            _friendsApi = friendsApi;
            _gameSessionFactory = gameSessionFactory;
            _friendsCommunicationService = friendsCommunicationService;
            _bsnSettings = bsnSettings;
            _inventoryInfo = inventoryInfo;
            _friendsDataConverter = friendsDataConverter;
            _executionStrategyBuilderFactory = executionStrategyBuilderFactory;
        }

        /// <summary>
        /// Stays unset until InitializeAsync completes, and a cancelled call leaves the previous
        /// value in place.
        /// </summary>
        public GameSession GameSession { get; private set; }

        public async Task<IOperationResult> InitializeAsync(string userId, int frameId, IViewContext viewContext, CancellationToken token)
        {
            if (_bsnSettings.IsRelationsFeatureActive)
            {
                OperationResult<SocialNetwork.Friends.Models.FriendsCenterInventoryResponse> operation;
                
                if (_bsnSettings.IsNewFriendsCenterFeatureEnabled)
                {
                    operation = await _friendsCommunicationService.GetInventoryV2Async(userId, viewContext, token);
                }
                else
                {
                    operation = await _friendsCommunicationService.GetInventoryAsync(userId, viewContext, token);
                }
                
                if (operation.IsCancelled)
                {
                    return OperationResult.Cancelled;
                }

                // From this one response, data feeds the session, while relations and invitation
                // go through the converter into InventoryInfo.
                var friendsCenterInventoryResponse = operation.Result;
                
                GameSession = _gameSessionFactory.CreateFriend(friendsCenterInventoryResponse.data);
                _inventoryInfo.Relations = _friendsDataConverter.ToRelationsModel(friendsCenterInventoryResponse.relations);
                _inventoryInfo.InvitationStatus = _friendsDataConverter.ToInvitationStatus(friendsCenterInventoryResponse.invitation);
            }
            else
            {
                // The strategy steps are chained in order: first the no-internet popup handling,
                // then the recoverable-error popup tagged with Errors.FriendsInfoError. Only then
                // does the typed build run GetFriendInfoAsync under the same token.
                var friendGameSessionOperation = await
                    _executionStrategyBuilderFactory().
                        ShowConnectionLostPopupAndRetryIfNoInternet(viewContext, token).
                        ShowErrorPopupIfRecoverableException(Errors.FriendsInfoError, viewContext, token).
                        Build<GetFriendInfoResponse>().ExecuteAsync(
                        () => _friendsApi.GetFriendInfoAsync(userId), token);

                if (friendGameSessionOperation.IsCancelled)
                {
                    return OperationResult.Cancelled;
                }

                GameSession = _gameSessionFactory.CreateFriend(friendGameSessionOperation.Result);
            }

            return OperationResult.Completed;
        }
    }
}
