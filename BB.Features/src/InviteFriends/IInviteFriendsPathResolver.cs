/*
 * Returns the resource path for the search-friend info tooltip.
 */
namespace BB.Features.InviteFriends
{
    public interface IInviteFriendsPathResolver
    {
        string ResolveSearchFriendInfoTooltipPath();
    }
}
