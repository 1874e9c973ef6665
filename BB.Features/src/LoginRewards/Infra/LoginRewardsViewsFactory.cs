/*
 * Builds the login reward popup's views from resource paths that the path resolver supplies,
 * loading each one through the resource command. The popup view and the two star views come back
 * as the command's own result, unchanged. Credit and powerup fly icons share one helper, which
 * loads a requested number of copies of a single path and returns them as a list. The factory
 * keeps no views of its own, so whoever calls it owns every view it returns.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.LoginRewards.Views;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.UnitOfWork;
using Core;

namespace BB.Features.LoginRewards.Infra
{

    /// <summary>
    /// Loads login reward views through the resource command, using default download settings
    /// throughout.
    /// </summary>
    internal class LoginRewardsViewsFactory : ILoginRewardsViewsFactory
    {
        /// <summary>
        /// Does every load in this class; each public method differs only in the resolver path it
        /// passes here.
        /// </summary>
        private readonly ICreateResourceCommand _createResourceCommand;
        /// <summary>
        /// Gives one path per kind of view, asked for fresh on each call.
        /// </summary>
        private readonly ILoginRewardsResourcesPathResolver _pathResolver;

        public LoginRewardsViewsFactory(
            ICreateResourceCommand createResourceCommand,
            ILoginRewardsResourcesPathResolver pathResolver
        )
        {
            _createResourceCommand = createResourceCommand;
            _pathResolver = pathResolver;
        }

        public Task<OperationResult<ILoginRewardsView>> CreateLoginRewardsViewAsync(CancellationToken token)
        {
            return _createResourceCommand.ExecuteAsync<ILoginRewardsView>(
                _pathResolver.GetLoginRewardsViewPath(),
                DownloadSettings.Default,
                token
            );
        }

        public Task<OperationResult<IReadOnlyList<ILoginRewardFlyView>>> CreateCreditsAsync(
            int creditsCount,
            CancellationToken token
        )
        {
            // Credits and powerups follow the same path through the helper; only the resource path
            // and the count differ.
            return CreateViewAsync(_pathResolver.GetLoginRewardsCreditPath(), creditsCount, token);
        }

        public Task<OperationResult<IReadOnlyList<ILoginRewardFlyView>>> CreatePowerupsAsync(
            int powerupCount,
            CancellationToken token
        )
        {
            return CreateViewAsync(_pathResolver.GetLoginRewardsPowerupPath(), powerupCount, token);
        }

        public Task<OperationResult<ILoginRewardsWidgetStarsView>> CreateCreditStarsAsync(CancellationToken token)
        {
            // The credit and powerup star views share one view type and differ only by path.
            return _createResourceCommand.ExecuteAsync<ILoginRewardsWidgetStarsView>(
                _pathResolver.GetLoginRewardsCreditStarsPath(),
                DownloadSettings.Default,
                token
            );
        }

        public Task<OperationResult<ILoginRewardsWidgetStarsView>> CreatePowerupStarsAsync(CancellationToken token)
        {
            return _createResourceCommand.ExecuteAsync<ILoginRewardsWidgetStarsView>(
                _pathResolver.GetLoginRewardsPowerupStarsPath(),
                DownloadSettings.Default,
                token
            );
        }

        /// <summary>
        /// Starts all loads at once; a count of zero yields an empty list.
        /// </summary>
        private async Task<OperationResult<IReadOnlyList<ILoginRewardFlyView>>> CreateViewAsync(
            string viewPath,
            int viewsCount,
            CancellationToken token)
        {
            // The array length is the requested count, so a negative count throws here before any
            // load begins.
            var creditsLoadTask = new Task<OperationResult<ILoginRewardFlyView>>[viewsCount];
            for (var i = 0; i < creditsLoadTask.Length; i++)
            {
                // Every slot requests the same path again, so a count of 5 issues five separate
                // requests that run side by side.
                creditsLoadTask[i] = _createResourceCommand.ExecuteAsync<ILoginRewardFlyView>(
                    viewPath,
                    DownloadSettings.Default,
                    token);
            }

            // If any single load fails or is cancelled, every view already created is disposed.
            var result = await TransactionsFacade
                .CreateAllOrDisposeAsync(creditsLoadTask, token);

            // A cancelled load returns an empty result rather than a partial list.
            return result.IsCancelled
                ? new OperationResult<IReadOnlyList<ILoginRewardFlyView>>()
                : new OperationResult<IReadOnlyList<ILoginRewardFlyView>>(result.Result);
        }
    }
}
