/*
 * Builds the asset path of the search-friend info tooltip under the shared tooltips folder.
 */
namespace BB.Features.InviteFriends
{
    public class InviteFriendsPathResolver : IInviteFriendsPathResolver
    {
        const string TooltipPath = "dynamic/features/tooltips";

        public string ResolveSearchFriendInfoTooltipPath()
        {
            return $"{TooltipPath}/invite_friends/tooltip.object";
        }
    }
}
