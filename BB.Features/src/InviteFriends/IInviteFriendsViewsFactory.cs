/*
 * Creates the search info IGenericTooltip asynchronously, wrapped in an OperationResult and taking
 * a CancellationToken.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Views.Generic;
using Core;

namespace BB.Features.InviteFriends
{
    public interface IInviteFriendsViewsFactory
    {
        Task<OperationResult<IGenericTooltip>> CreateSearchInfoTooltipAsync(CancellationToken token);
    }
}
