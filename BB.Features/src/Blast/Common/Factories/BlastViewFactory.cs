/*
 * Builds the Blast feature's popup, item, tutorial, reward and progress pass views and loads its
 * configs. Each creation method asks the path resolver for an asset path, usually keyed by the
 * current theme name from the theme provider, then loads it through the base class's
 * CreateViewAsync, which yields an operation result. Config getters pass the resolved path and a
 * fallback value to the resource config loader. The minigame popup and the reward view add a setup
 * step after loading: the board is filled with cell data, or the reward component is populated
 * through the rewards command. The milestone view is the one synchronous path, created directly
 * through the UI factory.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Blast.Common.Minigame;
using BB.Features.Blast.Common.Minigame.Popups.Views;
using BB.Features.Blast.Common.Minigame.ProgressPass;
using BB.Features.Blast.Common.Minigame.Views;
using BB.Features.Blast.Common.Models;
using BB.Features.Blast.Common.Tutorial.Common;
using BB.Features.Blast.Common.Tutorial.Views;
using BB.Features.ErrorHandling;
using BB.Features.Models;
using BB.Features.Models.Rewards;
using BB.Features.ResourceConfig;
using BB.Features.Resources;
using BB.Features.Resources.Remote;
using BB.Features.Rewards.Command;
using BB.Features.Rewards.Converters;
using BB.Features.SaveUpGame.Common.Resources;
using BB.Features.Shared.Components.ProgressPassComponent.Application.Factories;
using BB.Features.Shared.Components.ProgressPassComponent.Application.Services;
using BB.Features.Shared.Components.ProgressPassComponent.Application.Views;
using BB.Features.Shared.Components.ProgressPassComponent.Domain.Model;
using BB.Controllers;
using BB.Utils;
using Core;

namespace BB.Features.Blast.Common.Factories
{
    internal class BlastViewFactory : SaveUpViewFactoryBase,
        IBlastViewFactory,
        IProgressPassMilestoneViewFactory,
        IProgressPassPopupViewFactory
    {
        private readonly IResourceConfigLoader _resourceConfigLoader;
        private readonly IBlastPathResolver _pathResolver;
        private readonly ISetupRewardsComponentCommand _setupRewardsComponentCommand;
        private readonly IUiFactory _uiFactory;
        private readonly IThemeProvider _themeProvider;

        /// <summary>
        /// createResourceCommand, errorHandler and showErrorPopupCommand go to the base class,
        /// which performs the view loading; the rest are kept for path resolution, config loading,
        /// reward setup and direct UI creation.
        /// </summary>
        public BlastViewFactory(IResourceConfigLoader resourceConfigLoader,
                                ICreateResourceCommand createResourceCommand,
                                IBlastPathResolver pathResolver,
                                ISetupRewardsComponentCommand setupRewardsComponentCommand,
                                IErrorHandler errorHandler,
                                IShowErrorPopupCommand showErrorPopupCommand,
                                IUiFactory uiFactory,
                                IThemeProvider themeProvider) : base(createResourceCommand, errorHandler, showErrorPopupCommand)
        {
            _resourceConfigLoader = resourceConfigLoader;
            _pathResolver = pathResolver;
            _setupRewardsComponentCommand = setupRewardsComponentCommand;
            _uiFactory = uiFactory;
            _themeProvider = themeProvider;
        }

        public async Task<IOperationResult<IBlastMinigamePopupView>> CreateMinigamePopupViewAsync(IReadOnlyList<BlastCellDataModel> cellDataModels,
                                                                                                  CancellationToken token)
        {
            // Awaited here, unlike most creators, because the loaded view needs its board set up
            // before it is handed back.
            var task = await CreateViewAsync<IBlastMinigamePopupView>(_pathResolver.ResolveMinigameViewPath(_themeProvider.ThemeName), token);
            // If loading was cancelled, or the token fired while awaiting, the loaded result goes
            // through DisposeIfCompleted and a new empty result is returned, so the caller gets no
            // view whose board was never set up.
            if (task.IsCancelled || token.IsCancellationRequested)
            {
                task.DisposeIfCompleted();
                return new OperationResult<IBlastMinigamePopupView>();
            }

            // The same result from loading is returned, now with its board filled from
            // cellDataModels.
            task.Result.SetupBoard(cellDataModels);
            return task;
        }

        public Task<IOperationResult<IBlastNonEligiblePopupView>> CreateNonEligiblePopupViewAsync(int themeId, ResourceInfoModel resourceInfo, CancellationToken token)
        {
            // Unlike the other creators, the path is keyed by the themeId argument rather than the
            // provider's current theme name.
            return CreateViewAsync<IBlastNonEligiblePopupView>(_pathResolver.ResolveNotEligibleViewPath(themeId), token);
        }

        public Task<IOperationResult<IBlastRulesPagePopupView>> CreateRulesPagePopupViewAsync(CancellationToken token)
        {
            return CreateViewAsync<IBlastRulesPagePopupView>(_pathResolver.ResolveRulesPageViewPath(_themeProvider.ThemeName), token);
        }

        public Task<IOperationResult<RemoteResourceContentView>> CreateBlastItemViewAsync(int boardId, CancellationToken token)
        {
            return CreateViewAsync<RemoteResourceContentView>(_pathResolver.ResolveBlastItemViewPath(_themeProvider.ThemeName, boardId), token);
        }

        public Task<IOperationResult<RemoteResourceContentView>> CreateExtraPickItemViewAsync(CancellationToken token)
        {
            return CreateViewAsync<RemoteResourceContentView>(_pathResolver.ResolveExtraPickItemViewPath(_themeProvider.ThemeName), token);
        }

        public Task<IOperationResult<IBlastTutorialView>> CreateTutorialViewAsync(CancellationToken token)
        {
            return CreateViewAsync<IBlastTutorialView>(_pathResolver.ResolveTutorialViewPath(_themeProvider.ThemeName), token);
        }

        public Task<BlastTutorialConfig> GetTutorialConfigAsync(CancellationToken token)
        {
            var tutorialConfigPath = _pathResolver.ResolveTutorialConfigPath(_themeProvider.ThemeName);
            // The loader receives BlastTutorialConfig.Default as its fallback value for this path.
            return _resourceConfigLoader.GetConfigOrDefaultAsync(tutorialConfigPath, BlastTutorialConfig.Default, token);
        }

        public Task<BlastMinigameAnimationConfig> GetMinigameAnimationConfigAsync(CancellationToken token)
        {
            var animationConfigPath = _pathResolver.ResolveMinigameConfigPath(_themeProvider.ThemeName);
            // The loader receives BlastMinigameAnimationConfig.Default as its fallback value for
            // this path.
            return _resourceConfigLoader.GetConfigOrDefaultAsync(animationConfigPath, BlastMinigameAnimationConfig.Default, token);
        }

        public Task<BlastMinigameBoardsConfig> GetBoardsConfigAsync(CancellationToken token)
        {
            var boardsConfigPath = _pathResolver.ResolveBoardsConfigPath(_themeProvider.ThemeName);
            // The boards config has no built-in default, so null is the fallback value and callers
            // must be ready for a null config.
            return _resourceConfigLoader.GetConfigOrDefaultAsync<BlastMinigameBoardsConfig>(boardsConfigPath, null, token);
        }

        public Task<IOperationResult<IBlastRewardFlyContainerView>> CreateRewardFlyContainerViewAsync(CancellationToken token)
        {
            return CreateViewAsync<IBlastRewardFlyContainerView>(_pathResolver.ResolveRewardFlyContainerViewPath(_themeProvider.ThemeName), token);
        }

        public Task<IOperationResult<IContentView>> CreateRewardViewAsync(RewardModel reward, CancellationToken token)
        {
            // ViewFactoryFlow loads the reward view, then runs a task that fills its
            // RewardComponent with a one-element array holding this reward; AsCovariantAsync
            // retypes the result from IBlastRewardView to IContentView to match the return type.
            return new ViewFactoryFlow<IBlastRewardView>(() => { return CreateViewAsync<IBlastRewardView>(_pathResolver.ResolveRewardContainerViewPath(_themeProvider.ThemeName), token); }, token)
                   .WithTask(view => _setupRewardsComponentCommand.ExecuteAsync(view.RewardComponent, new[] { reward }, token))
                   .RunAsync().AsCovariantAsync<IContentView, IBlastRewardView>();
        }

        public Task<IOperationResult<IProgressPassPopupView>> CreateProgressPassPopupViewAsync(System.DateTime expirationTime, ProgressPass progressPass, bool isAutoOpen, IViewContext viewContext, CancellationToken token)
        {
            // Loads the themed progress pass popup through the same base loader as the other
            // popups, with the path chosen from the current theme name.
            return CreateViewAsync<IProgressPassPopupView>(_pathResolver.GetProgressPassPopupViewPath(_themeProvider.ThemeName), token);
        }

        public IProgressPassMilestoneView CreateProgressPassMilestoneView()
        {
            // The UI factory builds the milestone view straight away as the Blast-specific type,
            // with its flag argument set to true, and it is returned through the generic milestone
            // interface.
            return _uiFactory.Create<IBlastProgressPassMilestoneView>(_pathResolver.GetMilestonePath(_themeProvider.ThemeName), true);
        }
    }
}
