/*
 * Loads both parts of the mini-game badge, the container view and the badge view, from paths
 * supplied by the resolver. Both loads go through TransactionsFacade.CreateAllOrDisposeAsync with
 * the caller's token, and the badge is then nested inside the container. When loading is
 * cancelled, the method returns an empty result holding no view. Callers such as the badge
 * controller check IsCancelled before reading Result.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomModules.ScratchCards.Common;
using BB.Bingo.RoomModules.ScratchCards.StartMiniGameBadge.Views;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.UnitOfWork;
using Core;
using JetBrains.Annotations;

namespace BB.Bingo.RoomModules.ScratchCards.StartMiniGameBadge
{
    [UsedImplicitly]
    internal class ScratchCardsStartMiniGameViewsFactory : IScratchCardsStartMiniGameViewsFactory
    {
        private readonly IScratchCardsPathResolver _pathResolver;
        private readonly ICreateResourceCommand _resourceCommand;

        public ScratchCardsStartMiniGameViewsFactory(IScratchCardsPathResolver pathResolver,
            ICreateResourceCommand resourceCommand)
        {
            _pathResolver = pathResolver;
            _resourceCommand = resourceCommand;
        }

        public async Task<OperationResult<IScratchCardsMiniGameContainerView>> CreateStartMiniGameBadgeAsync(
            CancellationToken cancellationToken)
        {
            // Both loads share the same cancellation token and use default download settings.
            var operationResult = 
                await TransactionsFacade.CreateAllOrDisposeAsync(
                    () => _resourceCommand.ExecuteAsync<IScratchCardsMiniGameContainerView>(
                        _pathResolver.GetStartMiniGameBadgeContainerViewPath(),
                        DownloadSettings.Default, cancellationToken
                    ),
                    () => _resourceCommand.ExecuteAsync<IScratchCardsStartMiniGameView>(
                        _pathResolver.GetStartMiniGameBadgeViewPath(),
                        DownloadSettings.Default, cancellationToken),
                    cancellationToken);

            if (operationResult.IsCancelled)
            {
                return new OperationResult<IScratchCardsMiniGameContainerView>();
            }

            // Item1 and Item2 follow the order of the two lambdas: container first, then badge.
            var containerView = operationResult.Result.Item1;
            var badgeView = operationResult.Result.Item2;
            // Attaching the badge here gives callers a ready container whose BadgeView can be used
            // immediately.
            containerView.SetBadgeView(badgeView);

            return new OperationResult<IScratchCardsMiniGameContainerView>(containerView);
        }
    }
}
