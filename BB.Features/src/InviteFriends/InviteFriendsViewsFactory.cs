/*
 * Creates the search-friend info tooltip. The path resolver supplies the asset path, and the
 * resource command loads it as an IGenericTooltip with default download settings. The result is an
 * OperationResult that the caller must check before using the tooltip, and the cancellation token
 * is passed through to the load.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.Features.Views.Generic;
using Core;

namespace BB.Features.InviteFriends
{
    public class InviteFriendsViewsFactory : IInviteFriendsViewsFactory
    {
        readonly IInviteFriendsPathResolver _inviteFriendsPathResolver;
        readonly ICreateResourceCommand _createResourceCommand;
        
        public InviteFriendsViewsFactory(IInviteFriendsPathResolver inviteFriendsPathResolver, ICreateResourceCommand createResourceCommand)
        {
            _inviteFriendsPathResolver = inviteFriendsPathResolver;
            _createResourceCommand = createResourceCommand;
        }

        public Task<OperationResult<IGenericTooltip>> CreateSearchInfoTooltipAsync(CancellationToken token)
        {
            string path = _inviteFriendsPathResolver.ResolveSearchFriendInfoTooltipPath();
            return _createResourceCommand.ExecuteAsync<IGenericTooltip>(path, DownloadSettings.Default, token);
        }
    }
}
