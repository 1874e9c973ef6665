/*
 * Contract for invite links: an Enabled flag, an async per-channel link lookup that takes optional
 * acceptor ids, and a notification call.
 */
using System.Threading.Tasks;

namespace BB.Features.LinkTrackerService
{
    public interface ILinkTrackerService
    {
        bool Enabled { get; }
        Task<string> GetInviteFriendsLinkAsync(InviteChannelType inviteChannelType, string[] acceptorsIds = null);
        void NotifyInviteFriendsOccurred(InviteChannelType inviteChannelType, string[] acceptorsIds);
    }
}
