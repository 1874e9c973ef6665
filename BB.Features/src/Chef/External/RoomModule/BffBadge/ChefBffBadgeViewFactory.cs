/*
 * Builds a chef's Bff badge from two remote resources, the badge frame and its content, both
 * located by chef id through the path resolver. Both are created together through
 * TransactionsFacade. Only when that combined operation completes is the content placed into the
 * frame and the frame returned.
 */
using BB.Features.Resources.Remote.Models;
using System.Threading.Tasks;
using BB.Features.Chef.External.RoomModule.BffBadge.Views;
using BB.Features.Chef.Infrastructure;
using BB.Features.Resources;
using BB.UnitOfWork;
using Core;

namespace BB.Features.Chef.External.RoomModule.BffBadge
{
    public class ChefBffBadgeViewFactory : IChefBffBadgeViewFactory
    {
        private readonly IChefResourcesPathResolver _pathResolver;
        private readonly ICreateResourceCommand _createResourceCommand;

        public ChefBffBadgeViewFactory(IChefResourcesPathResolver pathResolver, ICreateResourceCommand createResourceCommand)
        {
            _pathResolver = pathResolver;
            _createResourceCommand = createResourceCommand;
        }

        public async Task<OperationResult<IChefBffBadgeView>> CreateAsync(int chefId, System.Threading.CancellationToken cancellationToken)
        {
            var badgePath = _pathResolver.GetBffBadgeViewPath(chefId);
            var badgeContentPath = _pathResolver.GetBffBadgeContentPath(chefId);

            // Both creations share the caller's token and the default download settings, and the
            // combined result holds the pair as a tuple.
            var viewsOperation = await TransactionsFacade.CreateAllOrDisposeAsync(
                () => _createResourceCommand.ExecuteAsync<IChefBffBadgeView>(badgePath, DownloadSettings.Default, cancellationToken),
                () => _createResourceCommand.ExecuteAsync<IChefBffBadgeContentView>(badgeContentPath, DownloadSettings.Default, cancellationToken),
                cancellationToken);

            // Any outcome other than completed yields an empty result, so callers must check it
            // before reading the view.
            if (viewsOperation.IsCompleted)
            {
                var (viewBadge, viewBadgeContent) = viewsOperation.Result;
                viewBadge.SetContent(viewBadgeContent);
                return new OperationResult<IChefBffBadgeView>(viewBadge);
            }

            return new OperationResult<IChefBffBadgeView>();
        }
    }
}
