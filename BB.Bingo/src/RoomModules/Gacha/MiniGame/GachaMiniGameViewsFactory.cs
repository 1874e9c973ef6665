/*
 * Loads the gacha mini-game's secondary views as resources. Each method asks the path resolver for
 * a path and creates the resource there with default download settings. It returns an operation
 * result that callers check for cancellation or completion. Bar item views are created in a batch
 * and combined through one all-or-dispose transaction.
 */
using BB.Assets;
using BB.Bingo.RoomModules.Gacha.Common;
using BB.Bingo.RoomModules.Gacha.MiniGame.Views;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.UnitOfWork;
using Core;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.Gacha.MiniGame
{
    class GachaMiniGameViewsFactory : IGachaMiniGameViewsFactory
    {
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IGachaPathResolver _pathResolver;

        public GachaMiniGameViewsFactory(ICreateResourceCommand createResourceCommand, IGachaPathResolver pathResolver)
        {
            _createResourceCommand = createResourceCommand;
            _pathResolver = pathResolver;
        }

        public Task<OperationResult<ILifeAnimationView>> CreateLifeAnimationViewAsync(CancellationToken cancellationToken)
        {
            var lifeViewPath = _pathResolver.GetMiniGameLifeAnimationViewPath();

            return _createResourceCommand.ExecuteAsync<ILifeAnimationView>(lifeViewPath, DownloadSettings.Default, cancellationToken);
        }

        public Task<OperationResult<IGachaPromoTimerView>> CreatePromoTimerViewAsync(CancellationToken cancellationToken)
        {
            var promoTimerViewPath = _pathResolver.GetMiniGamePromoTimerViewPath();

            return _createResourceCommand.ExecuteAsync<IGachaPromoTimerView>(promoTimerViewPath, DownloadSettings.Default, cancellationToken);
        }

        public Task<OperationResult<IGachaMultiplierView>> CreateMultiplierViewAsync(CancellationToken cancellationToken)
        {
            var multiplierViewPath = _pathResolver.GetMultiplierViewPath();

            return _createResourceCommand.ExecuteAsync<IGachaMultiplierView>(multiplierViewPath, DownloadSettings.Default, cancellationToken);
        }

        public async Task<IOperationResult<IContentView[]>> CreateBarItemViewsAsync(int count, CancellationToken cancellationToken)
        {
            // The list capacity equals count, so count must be zero or more for the List
            // constructor to accept it.
            var tasks = new List<Task<OperationResult<Features.Resources.Remote.RemoteResourceContentView>>>(count);

            // Every load uses the same bar item path, so this requests count copies of one view,
            // all started before any is awaited.
            for (int i = 0; i < count; i++)
            {
                tasks.Add(_createResourceCommand.ExecuteAsync<Features.Resources.Remote.RemoteResourceContentView>(_pathResolver.GetBarItemViewPath(), DownloadSettings.Default, cancellationToken));
            }

            // CreateAllOrDisposeAsync joins the started loads so the caller receives them as one
            // array result.
            return await TransactionsFacade.CreateAllOrDisposeAsync(cancellationToken, tasks.WrapTasksWithFunc());
        }
    }
}
