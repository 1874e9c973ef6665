/*
 * Builds the start-badge views from resource paths given by the path resolver. The non-mobile
 * method loads a container and a badge view together, places the badge in the container, and
 * returns the container. The mobile method returns only the badge view, straight from the resource
 * command. Both methods pass their cancellation token to every load.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomModules.GemsCards.Common;
using BB.Bingo.RoomModules.GemsCards.StartMiniGameBadge.Views;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.UnitOfWork;
using Core;

namespace BB.Bingo.RoomModules.GemsCards.StartMiniGameBadge
{
    public class StartMiniGameViewsFactory : IStartMiniGameViewsFactory
    {
        private readonly IGemsCardsPathResolver _gemsCardsPathResolver;
        private readonly ICreateResourceCommand _createResourceCommand;

        public StartMiniGameViewsFactory(IGemsCardsPathResolver gemsCardsPathResolver,
            ICreateResourceCommand createResourceCommand)
        {
            _gemsCardsPathResolver = gemsCardsPathResolver;
            _createResourceCommand = createResourceCommand;
        }

        public async Task<OperationResult<IStartMiniGameBadgeContainerView>> CreateNotMobileStartMiniGameBadgeAsync(CancellationToken cancellationToken)
        {
            // Both resources are requested as one unit through
            // TransactionsFacade.CreateAllOrDisposeAsync, and the container and badge come back
            // together as a tuple.
            var uiCreateResult =
                await TransactionsFacade.CreateAllOrDisposeAsync(
                    () => _createResourceCommand.ExecuteAsync<IStartMiniGameBadgeContainerView>(
                        _gemsCardsPathResolver.ResolveStartBadgeContainerViewPath(), DownloadSettings.Default, cancellationToken),
                    () => _createResourceCommand.ExecuteAsync<IStartMiniGameBadgeView>(
                        _gemsCardsPathResolver.ResolveStartBadgeViewPath(), DownloadSettings.Default, cancellationToken),
                    cancellationToken);

            if (uiCreateResult.IsCancelled)
            {
                // Cancellation returns an OperationResult built without a value. The non-mobile
                // controller checks IsCancelled on this result.
                return new OperationResult<IStartMiniGameBadgeContainerView>();
            }

            var (containerView, badgeView) = uiCreateResult.Result;

            containerView.SetBadgeView(badgeView);

            return new OperationResult<IStartMiniGameBadgeContainerView>(containerView);
        }
        
        public Task<OperationResult<IStartMiniGameBadgeView>> CreateMobileStartMiniGameBadgeAsync(CancellationToken cancellationToken)
        {
            return _createResourceCommand.ExecuteAsync<IStartMiniGameBadgeView>(
                _gemsCardsPathResolver.ResolveStartBadgeViewPath(), DownloadSettings.Default, cancellationToken);
        }
    }
}
