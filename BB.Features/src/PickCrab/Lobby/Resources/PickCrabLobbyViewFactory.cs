/*
 * Creates the Pick Crab lobby, rules, level-complete and progress-map views for the current theme.
 * Each path comes from the path resolver and is built from the theme provider's ThemeName at the
 * moment of the call. Composite popups go through ViewFactoryFlow: the root view is created first,
 * then WithTask and WithVoid steps fill it with child views or config before RunAsync returns.
 * Child views are made in batches sized by counts the parent view exposes. After each await, the
 * lobby and child-view methods check for cancellation and dispose whatever was completed before
 * they return a cancelled or empty result.
 */
using BB.Assets;
using BB.Controllers;
using BB.Features.ErrorHandling;
using BB.Features.PickCrab.Lobby.RewardsMap.Views;
using BB.Features.PickCrab.Lobby.Resources.Popups;
using BB.Features.PickCrab.Lobby.Resources.Views;
using BB.Features.ResourceConfig;
using BB.Features.Resources;
using BB.Features.Resources.Remote;
using BB.Features.SaveUpGame.Common.Resources;
using BB.Features.Shared.Components.ProgressPassComponent.Application.Factories;
using BB.Features.Shared.Components.ProgressPassComponent.Application.Services;
using BB.Features.Shared.Components.ProgressPassComponent.Application.Views;
using BB.Features.Shared.Components.ProgressPassComponent.Domain.Model;
using BB.Features.Utils;
using BB.UnitOfWork;
using BB.Utils;
using Core;
using Monosyne.Scene.V3;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.PickCrab.Lobby.Resources
{
    /// <summary>
    /// One instance serves as the lobby factory and also as the progress-pass milestone and popup
    /// factory, so every view it creates uses the same themed paths.
    /// </summary>
    internal class PickCrabLobbyViewFactory : SaveUpViewFactoryBase, IPickCrabLobbyViewFactory, IProgressPassMilestoneViewFactory, IProgressPassPopupViewFactory
    {
        private readonly IPickCrabLobbyPathResolver _pathResolver;
        private readonly IUiFactory _uiFactory;
        private readonly IResourceConfigLoader _resourceConfigLoader;
        /// <summary>
        /// ThemeName is read on every call and never cached, so views always load from the theme
        /// that is current when they are requested.
        /// </summary>
        private readonly IThemeProvider _themeProvider;

        public PickCrabLobbyViewFactory(
            ICreateResourceCommand createResourceCommand,
            IErrorHandler errorHandler,
            IShowErrorPopupCommand showErrorPopupCommand,
            IPickCrabLobbyPathResolver pathResolver,
            IUiFactory uiFactory,
            IResourceConfigLoader resourceConfigLoader,
            IThemeProvider themeProvider)
            : base(createResourceCommand, errorHandler, showErrorPopupCommand)
        {
            _pathResolver = pathResolver;
            _uiFactory = uiFactory;
            _resourceConfigLoader = resourceConfigLoader;
            _themeProvider = themeProvider;
        }

        /// <summary>
        /// Loads the lobby config first and falls back to PickCrabLobbyConfig.Default. It then
        /// creates the popup, fills its placeholders with animation views, and finally hands the
        /// config to the view.
        /// </summary>
        public async Task<IOperationResult<IPickCrabLobbyPopupView>> CreateLobbyPopupViewAsync(IViewContext viewContext, CancellationToken token)
        {
            var config = await _resourceConfigLoader.GetConfigOrDefaultAsync<PickCrabLobbyConfig>(_pathResolver.GetLobbyConfigPath(_themeProvider.ThemeName), PickCrabLobbyConfig.Default, token);

            // If cancellation arrives during the config load, no view is created and a new, empty
            // result is returned.
            if (token.IsCancellationRequested)
            {
                return new OperationResult<IPickCrabLobbyPopupView>();
            }

            var createViewOperation = await new ViewFactoryFlow<IPickCrabLobbyPopupView>(
                    () => CreateViewAsync<IPickCrabLobbyPopupView>(_pathResolver.GetLobbyPopupViewPath(_themeProvider.ThemeName), viewContext, token),
                    token,
                    nameof(CreateLobbyPopupViewAsync))
                .WithTask(v => CreateLobbyViewsAsync(v.SubViewsPlaceholders, viewContext, token))
                .WithVoid(v => v.SetupConfig(config))
                .RunAsync();

            // The view may have finished even though the token was cancelled afterwards.
            // DisposeIfCompleted releases it, so the caller never receives a view that is about to
            // be discarded.
            if (createViewOperation.IsCancelled || token.IsCancellationRequested)
            {
                createViewOperation.DisposeIfCompleted();
                return new OperationResult<IPickCrabLobbyPopupView>();
            }

            return createViewOperation;
        }

        /// <summary>
        /// Unlike the lobby method, this one returns the cancelled operation itself. It also passes
        /// viewContext to the base error-popup helper when the flow is cancelled.
        /// </summary>
        public async Task<IOperationResult<IPickCrabRulesPopupView>> CreateRulesPopupViewAsync(IViewContext viewContext, CancellationToken token)
        {
            var createViewOperation = await new ViewFactoryFlow<IPickCrabRulesPopupView>(
                    () => CreateViewAsync<IPickCrabRulesPopupView>(_pathResolver.GetRulesPopupViewPath(_themeProvider.ThemeName), token),
                    token, nameof(CreateRulesPopupViewAsync))
                .WithTask(v => CreateRulesCrabViewsAsync(v, token))
                .RunAsync();

            if (createViewOperation.IsCancelled)
            {
                await ShowErrorPopupIfCancellationNotRequestedAsync(viewContext, token);
            }

            return createViewOperation;
        }

        /// <summary>
        /// This is synchronous and goes through _uiFactory rather than the base CreateViewAsync, so
        /// it returns the view directly and not an operation result.
        /// </summary>
        public IProgressPassMilestoneView CreateProgressPassMilestoneView()
        {
            return _uiFactory.Create<IPickCrabProgressPassMilestoneView>(_pathResolver.GetMilestonePath(_themeProvider.ThemeName));
        }

        /// <summary>
        /// There is no extra cancellation check after the flow; the flow's result is returned
        /// unchanged.
        /// </summary>
        public Task<IOperationResult<IPickCrabLevelCompletePopupView>> CreateLevelCompletePopupViewAsync(CancellationToken token)
        {
            return new ViewFactoryFlow<IPickCrabLevelCompletePopupView>(
                    () => CreateViewAsync<IPickCrabLevelCompletePopupView>(_pathResolver.GetLevelCompletePopupViewPath(_themeProvider.ThemeName), token),
                    token, nameof(CreateLevelCompletePopupViewAsync))
                .WithTask(v => CreateLevelCompleteCrabViewsAsync(v, token))
                .RunAsync();
        }

        public Task<IOperationResult<IProgressPassPopupView>> CreateProgressPassPopupViewAsync(DateTime expirationTime, ProgressPass progressPass, bool isAutoOpen, IViewContext viewContext, CancellationToken token)
        {
            // Only the themed map path decides which view is loaded here.
            return CreateViewAsync<IProgressPassPopupView>(_pathResolver.GetProgressPassPopupViewPath(_themeProvider.ThemeName), token);
        }

        /// <summary>
        /// For each placeholder key, creates one view from
        /// lobby_extra/&lt;key&gt;/&lt;key&gt;.object for every placeholder node under that key.
        /// For example, three "wave_1_ph" nodes give three wave_1 views. It stops at the first
        /// cancelled key, and the views already attached for earlier keys stay in place.
        /// </summary>
        private async Task<IOperationResult> CreateLobbyViewsAsync(IDictionary<string, ContainerNode[]> subViewsPlaceholders, IViewContext viewContext, CancellationToken token)
        {
            foreach (var subViewPlaceholder in subViewsPlaceholders)
            {
                var createViewsOperation = await ViewsSetHelper.CreateAllOrDisposeAsync(
                    () => CreateAnimationViewAsync(viewContext, token, subViewPlaceholder.Key),
                    subViewPlaceholder.Value.Length, token);

                if (createViewsOperation.IsCancelled || token.IsCancellationRequested)
                {
                    createViewsOperation.DisposeIfCompleted();
                    return OperationResult.Cancelled;
                }

                var realViews = createViewsOperation.Result.Views;

                // View i goes into placeholder i, which relies on the batch holding exactly
                // Value.Length views.
                subViewPlaceholder.Value.ForEach((placeholder, index) =>
                    placeholder.AddChild(realViews[index]));
            }

            return OperationResult.Completed;
        }

        private Task<IOperationResult<RemoteResourceContentView>> CreateAnimationViewAsync(IViewContext viewContext, CancellationToken token, string extraObjectName)
        {
            return CreateViewAsync<RemoteResourceContentView>(_pathResolver.GetLobbyExtraObjectViewPath(_themeProvider.ThemeName, extraObjectName), viewContext, token);
        }

        /// <summary>
        /// Creates one main crab and IdleCrabViewsCount idle crabs as a single step. A late
        /// cancellation then disposes both the crab and the idle set.
        /// </summary>
        private async Task<IOperationResult> CreateLevelCompleteCrabViewsAsync(IPickCrabLevelCompletePopupView view, CancellationToken token)
        {
            var createViewsOperation = await TransactionsFacade.CreateAllOrDisposeAsync(
                () => CreateViewAsync<RemoteResourceContentView>(_pathResolver.GetLevelCompleteCrabViewPath(_themeProvider.ThemeName), token),
                () => ViewsSetHelper.CreateAllOrDisposeAsync(() => CreateViewAsync<RemoteResourceContentView>(_pathResolver.GetLevelCompleteIdleCrabViewPath(_themeProvider.ThemeName), token), view.IdleCrabViewsCount, token),
                token);


            if (createViewsOperation.IsCancelled)
            {
                return OperationResult.Cancelled;
            }

            // The tuple order follows the order of the two creation delegates above: first the
            // main crab, then the idle set.
            var (crab, idleCrabViewsSet) = createViewsOperation.Result;

            if (token.IsCancellationRequested)
            {
                crab.Dispose();
                idleCrabViewsSet.Dispose();
                return OperationResult.Cancelled;
            }

            view.SetCrabViews(crab, idleCrabViewsSet.Views);

            return OperationResult.Completed;
        }

        private async Task<IOperationResult> CreateRulesCrabViewsAsync(IPickCrabRulesPopupView popupView, CancellationToken token)
        {
            // Creates CrabsCount views, all from the same character object, for the rules page.
            var createViewsOperation = await ViewsSetHelper.CreateAllOrDisposeAsync(
                () => CreateViewAsync<RemoteResourceContentView>(_pathResolver.GetRulesCrabViewPath(_themeProvider.ThemeName), token),
                popupView.CrabsCount, token);

            if (createViewsOperation.IsCancelled || token.IsCancellationRequested)
            {
                createViewsOperation.DisposeIfCompleted();
                return OperationResult.Cancelled;
            }

            popupView.SetupCrabs(createViewsOperation.Result.Views);

            return OperationResult.Completed;
        }
    }
}
