/*
 * Requests an invite-friends link for an invite channel type and an array of acceptor ids.
 */
using System.Threading.Tasks;

namespace BB.Features.LinkTrackerService
{
    internal interface ILinkTrackerApi
    {
        Task<GetInviteFriendsLinkResponse> GetInviteFriendsLinkAsync(InviteChannelType inviteChannelType, string[] acceptorsIds);
    }
}
