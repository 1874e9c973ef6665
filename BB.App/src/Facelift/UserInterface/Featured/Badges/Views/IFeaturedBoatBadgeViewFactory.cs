/*
 * Creates the content view for a featured boat badge asynchronously from the badge and the
 * featured boats config. It returns an operation result rather than the bare view, and supports
 * cancellation through the token.
 */
using BB.App.Facelift.UserInterface.Common;
using BB.App.Facelift.UserInterface.Featured.Badges.Views;
using BB.Assets;
using Core;
using ContentSystem;
using System.Threading;
using System.Threading.Tasks;
using XLog;
using BB.Features.FeaturedDocks.Models;
using BB.App.Facelift.UserInterface.Featured.Models;

namespace BB.App.Facelift.UserInterface.Featured.Badges.Views
{
    public interface IFeaturedBoatBadgeViewFactory
    {
        Task<IOperationResult<IContentView>> CreateBadgeViewAsync(
                Badge badge,
                FeaturedBoatsConfig config,
                CancellationToken token);
    }
}
