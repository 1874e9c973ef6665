/*
 * Sends gifts and friend invites through the social network and then records them with the gift
 * center API. SendGiftAsync branches on SupportsGiftsWithoutSocialFeatures: gifts on that path
 * skip the social network entirely, and other messages go through a social invite first.
 * InviteFriendsAsync always sends a social invite and logs it, either to the link tracker or to a
 * custom instrumentation event, before posting. SendInviteAsync chooses between a targeted invite
 * and the network's non-playing-friends invite, and its request id ties the social request to the
 * message posted to the API.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BB.Features.Analytics.GameInstrumentation;
using BB.Features.Communication;
using BB.Features.Communication.Gifts;
using BB.Features.Communication.Gifts.Dto;
using BB.Features.GiftCenter.Models;
using BB.Features.GiftCenter.Utils;
using BB.Features.LinkTrackerService;
using BB.Features.Models.Rewards;
using BB.Features.SocialNetwork;
using BB.SocialNetwork;
using BB.Utils;
using Core;

namespace BB.Features.GiftCenter
{
    public class SendFriendRequestFacade : ISendFriendRequestFacade
    {
        private readonly ISocialNetwork _socialNetwork;
        private readonly IGiftCenterApi _giftCenterApi;
        private readonly SocialMessageFactory _socialMessageFactory;
        private readonly IGameInstrumentationFacade _gameInstrumentationFacade;
        private readonly ILinkTrackerService _linkTrackerService;
        private readonly IGiftCenterSettings _giftCenterSettings;
        private readonly AuthenticatedSession _authenticatedSession;

        public SendFriendRequestFacade(ISocialNetwork socialNetwork,
            IGiftCenterApi giftCenterApi,
            SocialMessageFactory socialMessageFactory,
            IGameInstrumentationFacade gameInstrumentationFacade,
            ILinkTrackerService linkTrackerService,
            IGiftCenterSettings giftCenterSettings,
            AuthenticatedSession authenticatedSession)
        {
            _socialNetwork = socialNetwork;
            _giftCenterApi = giftCenterApi;
            _socialMessageFactory = socialMessageFactory;
            _gameInstrumentationFacade = gameInstrumentationFacade;
            _linkTrackerService = linkTrackerService;
            _giftCenterSettings = giftCenterSettings;
            _authenticatedSession = authenticatedSession;
        }

        public async Task<IOperationResult<SendMessageResponse>> SendGiftAsync(FriendViewModel[] friends,
            MessageType message,
            RewardType rewardType,
            GiftableItem giftableItem)
        {
            // A null item gives id 0, which matches the default itemId that SendMessageAsync uses
            // when none is passed.
            var collectionItemId = giftableItem?.Id ?? 0;
            var socialMessage = _socialMessageFactory.CreateSocialMessage(message, rewardType, giftableItem);
            
            if (_giftCenterSettings.SupportsGiftsWithoutSocialFeatures)
            {
                int platformId;
                string[] recipients;
                string requestId;
                
                // Gifts on this path send no social invite. They post with the fixed platform id
                // 1, the friends' in-game user ids and an empty request id.
                if (message == MessageType.Gift)
                {
                    platformId = 1;
                    recipients = friends.Select(f => f.UserId).ToArray();
                    requestId = string.Empty;
                }
                else
                {
                    var invite = await SendInviteAsync(friends, socialMessage);

                    // If the social invite reached nobody, nothing is posted and a
                    // default-constructed result is returned.
                    if (invite.Recipients.Length == 0)
                    {
                        return new OperationResult<SendMessageResponse>();
                    }

                    platformId = _authenticatedSession.PlatformId;
                    // Recipients come from every friend passed in, not from invite.Recipients, so
                    // a friend whose social id was filtered out of the invite is still listed here
                    // (possibly as null or empty).
                    recipients = friends.Select(f => f.SocialNetworkId).ToArray();
                    requestId = invite.RequestId;
                }

                var response = await SendMessageAsync(
                    requestId,
                    message,
                    socialMessage,
                    rewardType,
                    platformId,
                    recipients,
                    collectionItemId);

                return new OperationResult<SendMessageResponse>(response);
            }
            else
            {
                // On the social path the message is posted even when the invite reached no one,
                // because this branch does not check invite.Recipients.
                var invite = await SendInviteAsync(friends, socialMessage);

                var response = await SendMessageAsync(
                    invite.RequestId,
                    message,
                    socialMessage,
                    rewardType,
                    _authenticatedSession.PlatformId,
                    GetRecipients(message, friends),
                    collectionItemId);

                return new OperationResult<SendMessageResponse>(response);                
            }
        }

        public async Task<SendMessageResponse> InviteFriendsAsync(FriendViewModel[] friends, MessageType message)
        {
            var socialMessage = _socialMessageFactory.CreateSocialMessage(message, RewardType.Undefined, null);

            var invite = await SendInviteAsync(friends, socialMessage);

            // Rally messages and invites with no recipients are not tracked. When the link tracker
            // is enabled, it replaces the custom instrumentation event rather than adding to it.
            if (message != MessageType.Rally && invite.Recipients.Length != 0)
            {
                if (_linkTrackerService.Enabled)
                {
                    _linkTrackerService.NotifyInviteFriendsOccurred(_socialNetwork.SocialNetworkType.ToInviteChannelType(), invite.Recipients);
                }
                else
                {
                    _gameInstrumentationFacade.SendCustomEvent("blitz_friend_invite_send", "ids", invite.Recipients);
                }
            }

            // No item is attached, so the item id defaults to 0. Rally invites post in-game user
            // ids, while other types post social network ids.
            return await SendMessageAsync(invite.RequestId, message, socialMessage, RewardType.Undefined, _authenticatedSession.PlatformId, GetRecipients(message, friends));
        }

        private Task<SocialNetworkInvite> SendInviteAsync(FriendViewModel[] friends, ISocialMessage socialMessage)
        {
            // Blank social ids are dropped. If none remain, for example with an empty friends
            // array, the call falls back to the network's non-playing-friends invite instead of a
            // targeted one.
            var ids = friends.Select(f => f.SocialNetworkId).Where(id => !string.IsNullOrEmpty(id)).ToArray();
            
            if (ids.IsNullOrEmpty())
            {
                return _socialNetwork.InviteNonPlayingFriendsAsync(socialMessage);
            }

            return _socialNetwork.InviteFriendsAsync(socialMessage, ids);
        }

        private Task<SendMessageResponse> SendMessageAsync(
            string requestId,
            MessageType message,
            ISocialMessage socialMessage,
            RewardType rewardType,
            int platformId,
            string[] recepients,
            int itemId = 0)
        {
            // Only the text of the social message is sent to the API, not the whole message
            // object.
            return _giftCenterApi.SendMessageAsync(requestId, message, socialMessage.Message, recepients,
                rewardType, platformId, itemId);
        }

        private static string[] GetRecipients(MessageType message, FriendViewModel[] models)
        {
            // Rally messages address friends by in-game UserId, and every other type uses
            // SocialNetworkId. For example, a Rally to two friends posts their two UserIds.
            if (message == MessageType.Rally)
            {
                return models.Select(f => f.UserId).ToArray();
            }
            
            return models.Select(f => f.SocialNetworkId).ToArray();
        }
    }
}
