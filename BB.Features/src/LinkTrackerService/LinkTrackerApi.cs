/*
 * Requests an invite-friends link from the gateway as a POST to api/v1/links, with the request in
 * the body. The request carries the link type, the current user id as referral id, the invite
 * channel name in upper case, and the acceptor ids. The response type extends the gateway error
 * response with a link field.
 */
using System;
using BB.Features.Communication;
using BB.Features.Zuul;
using System.Threading.Tasks;

namespace BB.Features.LinkTrackerService
{
    internal class GetInviteFriendsLinkResponse: GatewayZuulErrorResponse
    {
        public string link;
    }

    internal class LinkTrackerApi : ILinkTrackerApi
    {
        private static readonly ZuulRpcAddress GetInviteFriendsLinkRpc = new ZuulRpcAddress(
            "api/v1/links",
            Core.Http.RequestPlacement.Body,
            Telrania.Http.Request.HttpMethod.POST);

        private readonly GameSession _gameSession;
        private readonly IZuulRequestConveyor _zuulRequestConveyor;

        public LinkTrackerApi(GameSession gameSession, IZuulRequestConveyor zuulRequestConveyor)
        {
            _gameSession = gameSession;
            _zuulRequestConveyor = zuulRequestConveyor;
        }

        public Task<GetInviteFriendsLinkResponse> GetInviteFriendsLinkAsync(InviteChannelType inviteChannelType, string[] acceptorsIds)
        {
            // The request is built inside a factory delegate, so the user id is read when the
            // conveyor invokes it, not when this method is called; a null acceptorsIds is sent as
            // an empty array.
            GetInviteFriendsLinkRequest RequestFactory()
            {
                return new GetInviteFriendsLinkRequest
                {
                    linkType = "install-bingo",
                    referralId = _gameSession.UserProfile.UserId,
                    channel = inviteChannelType.ToString().ToUpper(),
                    acceptorIds = acceptorsIds ?? Array.Empty<string>()
                };
            }

            return _zuulRequestConveyor.MakeRequestAsync<GetInviteFriendsLinkResponse>(GetInviteFriendsLinkRpc, RequestFactory);
        }
    }
}
