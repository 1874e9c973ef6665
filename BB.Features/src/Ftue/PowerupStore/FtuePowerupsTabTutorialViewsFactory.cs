/*
 * Creates the tutorial's resources through the create-resource command, each from a path given by
 * the resolver, using default download settings. The popup and stars creations return the
 * command's OperationResult directly. Coins are requested coinsCount times at once and merged into
 * a single result holding a read-only list.
 */
using BB.Features.Ftue.Infrastructure;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.UnitOfWork;
using Core;
using TransactionsFacade = BB.UnitOfWork.TransactionsFacade;

namespace BB.Features.Ftue.PowerupStore
{
    internal class FtuePowerupsTabTutorialViewsFactory : IFtuePowerupsTabTutorialViewsFactory
    {
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IFtueResourcesPathResolver _pathResolver;

        public FtuePowerupsTabTutorialViewsFactory(
            ICreateResourceCommand createResourceCommand,
            IFtueResourcesPathResolver pathResolver
        )
        {
            _createResourceCommand = createResourceCommand;
            _pathResolver = pathResolver;
        }

        public Task<OperationResult<IFtuePowerupsTabTutorialPopup>> CreatePopupAsync(CancellationToken token)
        {
            return _createResourceCommand.ExecuteAsync<IFtuePowerupsTabTutorialPopup>(
                _pathResolver.GetStorePowerupTutorialPath(),
                DownloadSettings.Default,
                token
            );
        }

        public Task<OperationResult<IFtuePowerupsStarsView>> CreateStarsAsync(CancellationToken token)
        {
            return _createResourceCommand.ExecuteAsync<IFtuePowerupsStarsView>(
                _pathResolver.GetStorePowerupTutorialStarsPath(),
                DownloadSettings.Default,
                token
            );
        }

        public async Task<OperationResult<IReadOnlyList<IFtuePowerupsCoinView>>> CreateCoinsAsync(int coinsCount, CancellationToken token)
        {
            // Every coin request starts before any is awaited; for example, coinsCount 3 creates
            // three tasks for the same coin path. A count of 0 gives an empty array, and a
            // negative count throws OverflowException when the array is created.
            var tasks = new Task<OperationResult<IFtuePowerupsCoinView>>[coinsCount];
            for (var i = 0; i < tasks.Length; i++)
            {
                tasks[i] = _createResourceCommand.ExecuteAsync<IFtuePowerupsCoinView>(
                    _pathResolver.GetStorePowerupTutorialCoinPath(),
                    DownloadSettings.Default,
                    token
                );
            }

            // A cancelled combined result becomes a default-constructed OperationResult; otherwise
            // the created coin views are wrapped as the list result.
            var results = await TransactionsFacade.CreateAllOrDisposeAsync(tasks, token);
            return results.IsCancelled
                ? new OperationResult<IReadOnlyList<IFtuePowerupsCoinView>>()
                : new OperationResult<IReadOnlyList<IFtuePowerupsCoinView>>(results.Result);
        }
    }
}
