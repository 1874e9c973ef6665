/*
 * Creates balloon views from paths given by the path resolver: a route view with a nested item
 * view per balloon, the round summary view and the pre-round BFF badge. Sets of views are built
 * through TransactionsFacade.CreateAllOrDisposeAsync. Single views are built as ViewFactoryFlow
 * chains that create a view and then run setup steps on it. Every method returns an
 * IOperationResult, and cancellation yields an empty OperationResult.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomModules.Balloons.BffBadge.Views;
using BB.Bingo.RoomModules.Balloons.Common.Models;
using BB.Bingo.RoomModules.Balloons.Round.Views;
using BB.Bingo.RoomModules.Balloons.RoundSummary.Views;
using BB.Features.Models.Rewards;
using BB.Features.ResourceConfig;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.UnitOfWork;
using BB.Utils;
using Core;

namespace BB.Bingo.RoomModules.Balloons.Common
{
    internal class BalloonsViewsFactory : IBalloonsViewsFactory
    {
        private readonly IBalloonsPathResolver _pathResolver;
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly BB.Features.Rewards.Command.ISetupRewardsComponentCommand _setupRewardsComponentCommand;
        private readonly IResourceConfigLoader _resourceConfigLoader;

        public BalloonsViewsFactory(
            IBalloonsPathResolver pathResolver,
            ICreateResourceCommand createResourceCommand,
            BB.Features.Rewards.Command.ISetupRewardsComponentCommand setupRewardsComponentCommand,
            IResourceConfigLoader resourceConfigLoader
        )
        {
            _pathResolver = pathResolver;
            _createResourceCommand = createResourceCommand;
            _setupRewardsComponentCommand = setupRewardsComponentCommand;
            _resourceConfigLoader = resourceConfigLoader;
        }

        public async Task<IOperationResult<IBalloonsRouteView[]>> CreateBalloonViewsAsync(
            IReadOnlyList<BalloonModel> balloons,
            bool isTutorialEnabled,
            CancellationToken token
        )
        {
            // Route config is loaded before any view; BalloonsConfig.Default has no routes, so
            // every balloon then falls back to RouteConfigModel.Default.
            var config = await _resourceConfigLoader.GetConfigOrDefaultAsync(_pathResolver.GetConfigPath(),
                BalloonsConfig.Default, token);
            // Returns an empty result if cancelled while loading the config, before any view is
            // created.
            if (token.IsCancellationRequested)
                return new OperationResult<IBalloonsRouteView[]>();

            // One creation task per balloon, kept in the order of the balloons list.
            return await TransactionsFacade.CreateAllOrDisposeAsync(
                token,
                TransactionFacadeHelper.WrapTasksWithFunc(
                    balloons.Select(balloon =>
                        CreateBalloonViewAsync(
                            balloon,
                            isTutorialEnabled,
                            config.Routes.FirstOrDefault(r => r.RouteNumber == balloon.RouteNumber) ??
                            RouteConfigModel.Default,
                            token
                        )))
            );
        }

        public Task<IOperationResult<IBalloonsRoundRewardsView>> CreateRoundSummaryViewAsync(
            CancellationToken token
        )
        {
            return CreateViewAsync<IBalloonsRoundRewardsView>(_pathResolver.GetRoundSummaryViewPath(), token);
        }

        public async Task<IOperationResult<IBalloonsBffBadgeContainerView>> CreatePreRoundBffBadgeAsync(
            CancellationToken token
        )
        {
            // Container and badge views are requested together, each from its own path.
            var results = await TransactionsFacade.CreateAllOrDisposeAsync<IBalloonsBffBadgeContainerView,
                IBalloonsBffBadgeView>(
                () => _createResourceCommand.ExecuteAsync<IBalloonsBffBadgeContainerView>(
                    _pathResolver.GetBffOverCardSelectionViewPath(), DownloadSettings.Default, token
                ),
                () => _createResourceCommand.ExecuteAsync<IBalloonsBffBadgeView>(
                    _pathResolver.GetBuyCardIndicatorPath(), DownloadSettings.Default, token
                ),
                token);

            // When cancelled, the badge is not attached and an empty result is returned.
            if (results.IsCancelled)
                return new OperationResult<IBalloonsBffBadgeContainerView>();

            var (containerView, badgeView) = results.Result;
            // The caller receives only the container; the badge is reached through its BadgeView.
            containerView.SetBadgeView(badgeView);
            return new OperationResult<IBalloonsBffBadgeContainerView>(containerView);
        }

        private Task<IOperationResult<IBalloonsRouteView>> CreateBalloonViewAsync(
            BalloonModel balloon,
            bool isPointerEnabled,
            RouteConfigModel config,
            CancellationToken token
        )
        {
            // Creates the route view, creates the item view and passes it to SetupView, then adds
            // a SetupPointer step conditioned on isPointerEnabled, which carries the tutorial flag
            // from CreateBalloonViewsAsync.
            return new ViewFactoryFlow<IBalloonsRouteView>(
                    () => CreateViewAsync<IBalloonsRouteView>(_pathResolver.GetRouteViewPath(balloon.RouteNumber),
                        token),
                    token)
                .WithSubItem(
                    () => CreateItemViewAsync(balloon, token),
                    (route, item) => route.SetupView(item))
                .WithVoid(view => view.SetupPointer(
                        isPointerEnabled,
                        config.PointerShowAnimationValue,
                        config.PointerHideAnimationValue),
                    () => isPointerEnabled)
                .RunAsync();
        }

        private Task<IOperationResult<IBalloonsItemView>> CreateItemViewAsync(
            BalloonModel balloon,
            CancellationToken token
        )
        {
            // The item prefab is chosen by skin name, and its rewards component is filled from the
            // balloon's RewardViews.
            return new ViewFactoryFlow<IBalloonsItemView>(
                    () => CreateViewAsync<IBalloonsItemView>(
                        _pathResolver.GetItemViewPath(balloon.SkinName), token),
                    token)
                .WithTask(v => _setupRewardsComponentCommand.ExecuteAsync(
                    v.RewardsComponent,
                    balloon.RewardViews,
                    token))
                .RunAsync();
        }

        private Task<IOperationResult<TView>> CreateViewAsync<TView>(
            string path,
            CancellationToken token
        ) where TView : IContentView
        {
            // AsInterfaceAsync converts the command's result into IOperationResult<TView>.
            return _createResourceCommand
                .ExecuteAsync<TView>(path, DownloadSettings.Default, token)
                .AsInterfaceAsync();
        }
    }
}
