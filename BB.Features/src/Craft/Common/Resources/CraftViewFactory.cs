/*
 * Builds the craft feature's themed views: the mini-game popup, round and tier progress,
 * fly-reward animations, round and level complete popups, and the progress pass popup with its
 * milestones. Each prefab path comes from the path resolver, keyed by the theme provider's current
 * theme name; the tier-level paths are also keyed by the round's theme. Most creators run a
 * ViewFactoryFlow: create the root view, then attach sub-views, run setup calls and set up rewards
 * components on it, and return the flow's operation result. The mini-game popup nests the round
 * progress view, which nests one tier-progressive view per tier, each wrapping a tier view. On
 * cancellation, the mini-game, round progress and progress pass creators show an error popup with
 * the given view context.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.Craft.Common.Models;
using BB.Features.Craft.MiniGame;
using BB.Features.Craft.MiniGame.Popups.Views;
using BB.Features.Craft.MiniGame.RewardsMap.Views;
using BB.Features.Craft.MiniGame.Views;
using BB.Features.ErrorHandling;
using BB.Features.Models.Rewards;
using BB.Features.Resources;
using BB.Features.ResourceConfig;
using BB.Features.Rewards.Command;
using BB.Features.SaveUpGame.Animations.Views;
using BB.Features.SaveUpGame.Common.Resources;
using BB.Features.Shared.Components.ProgressPassComponent.Application.Factories;
using BB.Features.Shared.Components.ProgressPassComponent.Application.Services;
using BB.Features.Shared.Components.ProgressPassComponent.Application.Views;
using BB.Features.Shared.Components.ProgressPassComponent.Domain.Model;
using BB.Features.Shared.Components.ProgressPassComponent.UI.ViewModels;
using BB.Utils;
using Core;

namespace BB.Features.Craft.Common.Resources
{
    internal class CraftViewFactory : SaveUpViewFactoryBase, ICraftViewFactory, IProgressPassMilestoneViewFactory, IProgressPassPopupViewFactory
    {
        private readonly ICraftPathResolver _pathResolver;
        private readonly ISetupRewardsComponentCommand _setupRewardsComponentCommand;
        private readonly IUiFactory _uiFactory;
        private readonly IResourceConfigLoader _resourceConfigLoader;
        private readonly IThemeProvider _themeProvider;

        public CraftViewFactory
            (
                ICreateResourceCommand createResourceCommand,
                IErrorHandler errorHandler,
                IShowErrorPopupCommand showErrorPopupCommand,
                ICraftPathResolver pathResolver,
                ISetupRewardsComponentCommand setupRewardsComponentCommand,
                IUiFactory uiFactory,
                IResourceConfigLoader resourceConfigLoader,
                IThemeProvider themeProvider
            ) : base
            (
                createResourceCommand,
                errorHandler,
                showErrorPopupCommand
            )
        {
            _resourceConfigLoader = resourceConfigLoader;
            _themeProvider = themeProvider;
            _pathResolver = pathResolver;
            _setupRewardsComponentCommand = setupRewardsComponentCommand;
            _uiFactory = uiFactory;
        }

        /// <summary>
        /// Loads the theme's mini-game config before any view is created, falling back to
        /// CraftMiniGameConfig.Default, so the popup can be configured within the same flow.
        /// </summary>
        public async Task<IOperationResult<ICraftMiniGamePopupView>> CreateMiniGamePopupViewAsync
            (
                CraftRoundModel roundModel,
                IViewContext viewContext,
                CancellationToken token
            )
        {
            var config = await _resourceConfigLoader.GetConfigOrDefaultAsync<CraftMiniGameConfig>
            (
                _pathResolver.GetMiniGameConfigPath(_themeProvider.ThemeName),
                CraftMiniGameConfig.Default,
                token
            );
            // Cancellation during the config load returns a result built with no arguments and
            // shows no error popup. After this point, cancellation is read from the flow result
            // instead.
            if (token.IsCancellationRequested)
            {
                return new OperationResult<ICraftMiniGamePopupView>();
            }

            // The round progress view is built as a sub-item and handed to SetRoundProgress. It
            // receives a null view context, so the whole popup reports through this method's own
            // viewContext below.
            var createViewOperation = await new ViewFactoryFlow<ICraftMiniGamePopupView>
                (
                    () => CreateViewAsync<ICraftMiniGamePopupView>(_pathResolver.GetMiniGamePopupPath(_themeProvider.ThemeName), token),
                    token,
                    nameof(CreateMiniGamePopupViewAsync)
                )
                .WithSubItem(() => CreateRoundProgressViewAsync(roundModel, null, token), (view, round) => view.SetRoundProgress(round))
                .WithVoid(v => v.SetupConfig(config))
                .RunAsync();

            // The operation is returned whether or not the error popup was shown, so callers still
            // have to check IsCancelled themselves.
            if (createViewOperation.IsCancelled)
            {
                await ShowErrorPopupIfCancellationNotRequestedAsync(viewContext, token, 116010);
            }

            return createViewOperation;
        }

        /// <summary>
        /// Creates one tier-progressive view per tier of roundModel and passes the list to
        /// SetupRoundProgress, together with Progress and SymbolsSpent. Both values are computed
        /// from the tiers at that moment; for example, 4 tiers with 1 completed and the active one
        /// half done gives a progress of 0.375.
        /// </summary>
        public async Task<IOperationResult<ICraftRoundProgressView>> CreateRoundProgressViewAsync
            (
                CraftRoundModel roundModel,
                IViewContext viewContext,
                CancellationToken token
            )
        {
            var createViewOperation = await new ViewFactoryFlow<ICraftRoundProgressView>
                (
                    () => CreateViewAsync<ICraftRoundProgressView>(_pathResolver.GetRoundProgressPath(_themeProvider.ThemeName, roundModel.RoundThemeName), token),
                    token,
                    nameof(CreateRoundProgressViewAsync)
                )
                .WithSubItems
                (
                    roundModel.Tiers,
                    t => CreateTierProgressiveViewAsync(roundModel.RoundThemeName, t, token),
                    (view, items) => view.SetupRoundProgress(items, roundModel.Progress, roundModel.SymbolsSpent)
                )
                .RunAsync();

            if (createViewOperation.IsCancelled)
            {
                await ShowErrorPopupIfCancellationNotRequestedAsync(viewContext, token, 116010);
            }

            return createViewOperation;
        }

        /// <summary>
        /// Plain creation by path, with no setup steps and no error popup.
        /// </summary>
        public Task<IOperationResult<ICraftFlyRewardsView>> CreateFlyCreditsViewAsync(CancellationToken token)
        {
            return CreateViewAsync<ICraftFlyRewardsView>(_pathResolver.GetCreditFlyRewardPath(_themeProvider.ThemeName), token);
        }
        
        /// <summary>
        /// Wraps the single reward in a one-element array so the rewards component setup can take
        /// it.
        /// </summary>
        public Task<IOperationResult<ICraftFlyMarketCurrencyView>> CreateFlyMarketCurrencyViewAsync(RewardModel reward, CancellationToken token)
        {
            return new ViewFactoryFlow<ICraftFlyMarketCurrencyView>
                (
                    () => CreateViewAsync<ICraftFlyMarketCurrencyView>(_pathResolver.GetMarketCurrencyFlyRewardPath(_themeProvider.ThemeName), token),
                    token,
                    nameof(CreateFlyMarketCurrencyViewAsync)
                )
                .WithTask(view => _setupRewardsComponentCommand.ExecuteAsync(view.RewardsComponent, new[] { reward }, token))
                .RunAsync();
        }
        
        /// <summary>
        /// Returns the flow result directly. The view receives only roundNumber and isLastRound,
        /// through Setup.
        /// </summary>
        public Task<IOperationResult<ICraftRoundCompletePopupView>> CreateRoundCompletePopupViewAsync
            (
                int roundNumber,
                bool isLastRound,
                IViewContext viewContext,
                CancellationToken token
            )
        {
            return new ViewFactoryFlow<ICraftRoundCompletePopupView>
                (
                    () => CreateViewAsync<ICraftRoundCompletePopupView>(_pathResolver.GetRoundCompletePopupPath(_themeProvider.ThemeName), token),
                    token,
                    nameof(CreateRoundCompletePopupViewAsync)
                )
                .WithVoid(view => view.Setup(roundNumber, isLastRound))
                .RunAsync();
        }

        /// <summary>
        /// Uses the CreateViewAsync overload that also takes the view context and the error code,
        /// so no ViewFactoryFlow or setup step is involved.
        /// </summary>
        public Task<IOperationResult<ICraftLevelCompletePopupView>> CreateLevelCompletePopupViewAsync
            (
                IViewContext viewContext,
                CancellationToken token
            )
        {
            return CreateViewAsync<ICraftLevelCompletePopupView>
                (
                    _pathResolver.GetLevelCompletePopupPath(_themeProvider.ThemeName),
                    viewContext,
                    token,
                    116010
                );
        }

        /// <summary>
        /// Milestones.Last() throws on an empty list, so progressPass needs at least one milestone.
        /// It is read before the flow so the final milestone view gets that milestone's rewards and
        /// FinalNumber.
        /// </summary>
        public async Task<IOperationResult<IProgressPassPopupView>> CreateProgressPassPopupViewAsync
            (
                System.DateTime gameDataExpirationTime,
                ProgressPass progressPass,
                bool isAutoOpen,
                IViewContext viewContext,
                CancellationToken token
            )
        {
            var lastMilestoneModel = progressPass.Milestones.Last();
            // The chain first creates the milestones from the whole pass. Later steps then center
            // it, start the timer toward the game's expiry, set the final milestone's rewards
            // minus MarketPromo entries and its number, and finally call CheckFinalMilestoneState.
            var createViewOperation = await new ViewFactoryFlow<IProgressPassPopupView>
                (
                    () => CreateViewAsync<IProgressPassPopupView>(_pathResolver.GetProgressMapPopupPath(_themeProvider.ThemeName), token),
                    token,
                    nameof(CreateProgressPassPopupViewAsync)
                )
                .WithVoid(view => view.ProgressPassComponent.CreateMilestones(new ProgressPassTableModel(progressPass.Milestones)))
                .WithVoid(view => view.ProgressPassComponent.Center(isAutoOpen))
                .WithVoid(view => view.TimerComponent.StartTimer(gameDataExpirationTime))
                .WithTask(view => _setupRewardsComponentCommand.ExecuteAsync(view.ProgressPassComponent.FinalMilestoneView.RewardsComponent, lastMilestoneModel.RewardsExcept(RewardType.MarketPromo), token))
                .WithVoid(view => view.ProgressPassComponent.FinalMilestoneView.Setup(lastMilestoneModel.FinalNumber))
                .WithVoid(view => view.ProgressPassComponent.CheckFinalMilestoneState())
                .RunAsync();

            if (createViewOperation.IsCancelled)
            {
                await ShowErrorPopupIfCancellationNotRequestedAsync(viewContext, token, 116010);
            }

            return createViewOperation;
        }
        
        /// <summary>
        /// Unlike the other creators this one is synchronous: it calls the UI factory directly,
        /// returns the view as IProgressPassMilestoneView and handles no cancellation or errors.
        /// </summary>
        public IProgressPassMilestoneView CreateProgressPassMilestoneView()
        {
            return _uiFactory.Create<ICraftProgressPassMilestoneView>(_pathResolver.GetMilestonePath(_themeProvider.ThemeName), true);
        }
       
        // there is no cancellation error handling (system error goes in the callstack)
        private Task<IOperationResult<ICraftTierProgressiveView>> CreateTierProgressiveViewAsync
            (
                string roundThemeName,
                CraftTierModel tierModel,
                CancellationToken token
            )
        {
            // Wraps a tier view built by CreateTierViewAsync and passes it to Setup with the tier
            // number and TierProgressOffset. Both views' paths depend on the round's theme name as
            // well as the current theme.
            return new ViewFactoryFlow<ICraftTierProgressiveView>
                (
                    () => CreateViewAsync<ICraftTierProgressiveView>(_pathResolver.GetTierProgressivePath(_themeProvider.ThemeName, roundThemeName), token),
                    token,
                    nameof(CreateTierProgressiveViewAsync)
                )
                .WithSubItem
                (
                    () => CreateTierViewAsync(roundThemeName, tierModel, token),
                    (view, subView) => view.Setup(subView, tierModel.TierNumber, tierModel.TierProgressOffset)
                )
                .RunAsync();
        }

        private Task<IOperationResult<ICraftTierView>> CreateTierViewAsync
            (
                string roundThemeName,
                CraftTierModel tierModel,
                CancellationToken token
            )
        {
            // The chain sets up the rewards component with the tier's VisibleRewardViews before
            // Setup(tierModel) runs.
            return new ViewFactoryFlow<ICraftTierView>
                (
                    () => CreateViewAsync<ICraftTierView>(_pathResolver.GetTierPath(_themeProvider.ThemeName, roundThemeName), token),
                    token,
                    nameof(CreateTierViewAsync)
                )
                .WithTask(view => _setupRewardsComponentCommand.ExecuteAsync(view.RewardsComponent, tierModel.VisibleRewardViews, token))
                .WithVoid(view => view.Setup(tierModel))
                .RunAsync();
        }
    }
}
