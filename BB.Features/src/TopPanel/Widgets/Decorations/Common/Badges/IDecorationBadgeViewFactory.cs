/*
 * Creates a badge view for an asset asynchronously and cancellably, returned inside an
 * OperationResult.
 */
using BB.Features.TopPanel.Widgets.Decorations.Common.Badges.Views;
using Core;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.TopPanel.Widgets.Decorations.Common.Badges
{
    public interface IDecorationBadgeViewFactory
    {
        Task<OperationResult<IBadgeView>> CreateAsync(string asset, CancellationToken token);
    }
}
