/*
 * Fetches a RallyFriendsModel asynchronously, with no parameters.
 */
using System.Threading.Tasks;
using BB.Features.InviteFriends.Models;

namespace BB.Features.InviteFriends
{
    public interface IInviteFriendsProvider
    {
        Task<RallyFriendsModel> GetRallyAsync();
    }
}
