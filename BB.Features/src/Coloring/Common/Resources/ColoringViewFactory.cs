/*
 * Builds the coloring feature's popups and drawing views: each method resolves a path through the
 * injected path resolver, loads the view with the resource creation command, and then configures
 * it. Popups that embed a drawing request the container and the drawing view together through
 * TransactionsFacade, then attach the drawing and fill reward slots through the rewards setup
 * command. Drawing views are painted by the painter applier from the saved area models, using
 * compressed resources for display views and default ones for the editor's touch view. After
 * several awaits that leave views in hand, a fired token makes the method dispose the views it
 * created and return an empty result.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Coloring.Common.Drawing;
using BB.Features.Coloring.Common.Drawing.Components;
using BB.Features.Coloring.Common.Drawing.Views;
using BB.Features.Coloring.Common.DrawingEditor.Common;
using BB.Features.Coloring.Common.DrawingEditor.Views;
using BB.Features.Coloring.Common.DrawingGallery.Views;
using BB.Features.Coloring.Common.Models;
using BB.Features.Coloring.Common.Models.Drawing;
using BB.Features.Coloring.Common.Models.Palette;
using BB.Features.Coloring.Common.Studio.Views;
using BB.Features.Coloring.Common.Tutorial.Views;
using BB.Features.Coloring.Common.Win.Views;
using BB.Features.Models.Rewards;
using BB.Features.Resources;
using BB.Features.Resources.Remote;
using BB.Features.Resources.Remote.Models;
using BB.Features.Rewards.Command;
using BB.MonosyneExt;
using BB.UnitOfWork;
using BB.Utils;
using Core;

namespace BB.Features.Coloring.Common.Resources
{
    /// <summary>
    /// Keeps no state besides its four injected services, all set once in the constructor.
    /// </summary>
    internal class ColoringViewFactory : IColoringViewFactory
    {
        private readonly IColoringPathResolver _coloringPathResolver;
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IColoringPainterApplier _coloringPainterApplier;
        private readonly ISetupRewardsComponentCommand _setupRewardsComponentCommand;

        public ColoringViewFactory(IColoringPathResolver coloringPathResolver, ICreateResourceCommand createResourceCommand, IColoringPainterApplier coloringPainterApplier,
            ISetupRewardsComponentCommand setupRewardsComponentCommand)
        {
            _coloringPathResolver = coloringPathResolver;
            _createResourceCommand = createResourceCommand;
            _coloringPainterApplier = coloringPainterApplier;
            _setupRewardsComponentCommand = setupRewardsComponentCommand;
        }

        public async Task<IOperationResult<IColoringStudioPopupView>> CreateStudioPopupViewAsync(int themeId, RewardModel[] rewardViews, ColoringDrawingModel bonusDrawing, CancellationToken token)
        {
            // When there is no bonus drawing, the second factory returns an already finished
            // result holding null, so the pair can still be requested; a cancelled pair ends the
            // method with an empty result.
            var createResult = await TransactionsFacade.CreateAllOrDisposeAsync<IColoringStudioPopupView, IColoringDrawingView>(
                () => CreateViewAsync<IColoringStudioPopupView>(_coloringPathResolver.ResolveStudioViewPath(themeId), token),
                () => bonusDrawing != null
                    ? CreateDrawingViewAsync(bonusDrawing.ThemeId, bonusDrawing.Areas, token)
                    : Task.FromResult<IOperationResult<IColoringDrawingView>>(new OperationResult<IColoringDrawingView>(default(IColoringDrawingView))),
                token);

            if (createResult.IsCancelled)
            {
                return new OperationResult<IColoringStudioPopupView>();
            }

            var (studioPopupView, bonusDrawingView) = createResult.Result;

            // The token can fire after both views have loaded; they then belong to this method, so
            // both are disposed, the bonus view only if it exists, before returning an empty
            // result.
            if (token.IsCancellationRequested)
            {
                studioPopupView.Dispose();
                bonusDrawingView.DisposeIfNotNull();
                return new OperationResult<IColoringStudioPopupView>();
            }

            // A null bonus view means no bonus drawing was passed, so the bonus component is not
            // set up.
            if (bonusDrawingView != null)
                studioPopupView.BonusDrawingComponent.SetupDrawing(bonusDrawing, bonusDrawingView);

            // Null or empty rewards hide the album rewards component instead of running the setup
            // command.
            if(!rewardViews.IsNullOrEmpty())
                await _setupRewardsComponentCommand.ExecuteAsync(studioPopupView.AlbumRewardsComponent, rewardViews, token);
            else
                studioPopupView.AlbumRewardsComponent.Hide(false);

            return new OperationResult<IColoringStudioPopupView>(studioPopupView);
        }

        public async Task<IOperationResult<IColoringDrawingEditorPopupView>> CreateDrawingEditorPopupViewAsync(
            int themeId, ColoringDrawingModel drawing, ColoringDrawingConfig drawingConfig, CancellationToken token)
        {
            // The editor uses the touch variant of the drawing view, which loads from the
            // default-resource folder, unlike the compressed view used by display popups.
            var createResult = await TransactionsFacade.CreateAllOrDisposeAsync<IColoringDrawingEditorPopupView, IColoringDrawingTouchView>(
                () => CreateViewAsync<IColoringDrawingEditorPopupView>(_coloringPathResolver.ResolveDrawingEditorViewPath(themeId), token),
                () => CreateDrawingTouchViewAsync(drawing.ThemeId, drawing.Areas, token),
                token);

            if (createResult.IsCancelled)
            {
                return new OperationResult<IColoringDrawingEditorPopupView>();
            }

            var (minigameView, drawingView) = createResult.Result;

            // Submitted drawings show no rewards; for the others the reward setup runs first, and
            // because it awaits, the token is checked again and both views are disposed if it
            // fired.
            if (drawing.Status != ColoringDrawingStatus.Submitted)
            {
                await _setupRewardsComponentCommand.ExecuteAsync(minigameView.DrawingRewardsComponent, drawing.RewardViews, token);

                if (token.IsCancellationRequested)
                {
                    minigameView.Dispose();
                    drawingView.Dispose();
                    return new OperationResult<IColoringDrawingEditorPopupView>();
                }
            }
            else
            {
                minigameView.DrawingRewardsComponent.Hide(false);
            }

            // Interaction limits come from the drawing config and are applied before the drawing
            // view is attached.
            minigameView.ConfigureInteractions(drawingConfig.TouchThreshold,
                drawingConfig.TouchZoomCoefficient,
                drawingConfig.WheelZoomCoefficient,
                drawingConfig.TouchMoveStartTime,
                drawingConfig.TouchMoveThreshold,
                drawingConfig.MaxScale);

            // The drawing view is handed over first, then painted progress as painted versus total
            // areas (for example 12 of 40) and the current status.
            minigameView.SetConfigureDrawingView(drawingView);
            minigameView.SetPaintedAreas(drawing.AreasPainted, drawing.AreasTotalCount);
            minigameView.SetDrawingStatus(drawing.Status, true);

            return new OperationResult<IColoringDrawingEditorPopupView>(minigameView);
        }

        public Task<IOperationResult<IContentView>> CreatePackPreviewViewAsync(string packKey, ColoringPainterType painterType, string painterKey, CancellationToken token)
        {
            var path = _coloringPathResolver.ResolvePackPreviewViewPath(packKey, painterType, painterKey);
            // Preview views load as the concrete RemoteResourceContentView, and the result is then
            // exposed as IContentView.
            return CreateViewAsync<RemoteResourceContentView>(path, token).AsCovariantAsync<IContentView, RemoteResourceContentView>();
        }

        public async Task<IOperationResult<IColoringDrawingCompletedPopupView>> CreateDrawingCompletedPopupViewAsync(
            int themeId, int drawingThemeId, ColoringDrawingAreaModel[] areas, RewardModel[] rewards, bool shouldShowShareCheckbox, CancellationToken token)
        {
            // Popup and drawing view are created as a pair; a cancelled pair returns an empty
            // result with nothing for this method to dispose.
            var createResult = await TransactionsFacade.CreateAllOrDisposeAsync<IColoringDrawingCompletedPopupView, IColoringDrawingView>(
                () => CreateViewAsync<IColoringDrawingCompletedPopupView>(_coloringPathResolver.ResolveDrawingCompletedViewPath(themeId), token),
                () => CreateDrawingViewAsync(drawingThemeId, areas, token),
                token);

            if (createResult.IsCancelled)
            {
                return new OperationResult<IColoringDrawingCompletedPopupView>();
            }

            var (drawingCompletedView, drawingView) = createResult.Result;

            // Late cancellation disposes both views, which this method now owns, and skips the
            // configuration below.
            if (token.IsCancellationRequested)
            {
                drawingCompletedView.Dispose();
                drawingView.Dispose();
                return new OperationResult<IColoringDrawingCompletedPopupView>();
            }

            // The drawing view and the share checkbox visibility are set before rewards, and the
            // popup is returned only after the reward setup finishes.
            drawingCompletedView.SetDrawingView(drawingView);
            drawingCompletedView.SetShareVisibility(shouldShowShareCheckbox);

            await _setupRewardsComponentCommand.ExecuteAsync(drawingCompletedView.DrawingRewardsComponent, rewards, token);
            return new OperationResult<IColoringDrawingCompletedPopupView>(drawingCompletedView);
        }

        public async Task<IOperationResult<IColoringAlbumPrizePopupView>> CreateAlbumPrizePopupViewAsync(int themeId, RewardModel[] rewards, bool shouldShowShareCheckbox, CancellationToken token)
        {
            var path = _coloringPathResolver.ResolveAlbumPrizeViewPath(themeId);
            var createOperation = await CreateViewAsync<IColoringAlbumPrizePopupView>(path, token);

            // Setup runs only when the view was created; the original operation result, completed
            // or not, is returned unchanged.
            if (createOperation.IsCompleted)
            {
                var albumPrizeView = createOperation.Result;
                albumPrizeView.SetShareVisibility(shouldShowShareCheckbox);
                await _setupRewardsComponentCommand.ExecuteAsync(albumPrizeView.AlbumRewardsComponent, rewards, token);
            }

            return createOperation;
        }

        public Task<IOperationResult<IColoringPaintAgainPopupView>> CreatePaintAgainPopupViewAsync(int themeId, CancellationToken token)
        {
            return CreateViewAsync<IColoringPaintAgainPopupView>(_coloringPathResolver.ResolvePaintAgainViewPath(themeId), token);
        }

        public Task<IOperationResult<IColoringDrawingGalleryPopupView>> CreateDrawingGalleryPopupViewAsync(int themeId, CancellationToken token)
        {
            var path = _coloringPathResolver.ResolveDrawingGalleryViewPath(themeId);
            return CreateViewAsync<IColoringDrawingGalleryPopupView>(path, token);
        }

        public Task<IOperationResult<IColoringDrawingView>> CreateDrawingViewAsync(int drawingThemeId, ColoringDrawingAreaModel[] areas, CancellationToken token)
        {
            // Display drawings load the compressed resource, such as
            // drawings/7_compressed/scene.object for drawing theme 7, with plain area components.
            return CreateDrawingViewAsync<IColoringDrawingView, IColoringDrawingAreaComponent>(drawingThemeId, areas, ColoringResourceType.Compressed, token);
        }

        public Task<IOperationResult<IColoringDrawingTouchView>> CreateDrawingTouchViewAsync(int drawingThemeId, ColoringDrawingAreaModel[] areas, CancellationToken token)
        {
            // Touch drawings load the default resource at drawings/7/scene.object and expect
            // touch-capable area components.
            return CreateDrawingViewAsync<IColoringDrawingTouchView, IColoringDrawingAreaTouchComponent>(drawingThemeId, areas, ColoringResourceType.Default, token);
        }

        public Task<IOperationResult<IColoringTutorialView>> CreateTutorialViewAsync(int themeId, CancellationToken token)
        {
            var path = _coloringPathResolver.ResolveTutorialViewPath(themeId);
            return CreateViewAsync<IColoringTutorialView>(path, token);
        }

        public Task<IOperationResult<IColoringMissionRewardWrapperView>> CreateMissionRewardWrapperViewAsync(int themeId, CancellationToken token)
        {
            var path = _coloringPathResolver.ResolveMissionRewardWrapperViewPath(themeId);
            return CreateViewAsync<IColoringMissionRewardWrapperView>(path, token);
        }

        public Task<IOperationResult<IColoringSubmitRequestPopupView>> CreateSubmitRequestPopupViewAsync(int themeId, CancellationToken token)
        {
            var path = _coloringPathResolver.ResolveSubmitRequestViewPath(themeId);
            return CreateViewAsync<IColoringSubmitRequestPopupView>(path, token);
        }

        /// <summary>
        /// Shared by both drawing variants: the resource type picks the folder to load from and is
        /// passed to the painter applier, so the loaded resource and the refresh always use the
        /// same type.
        /// </summary>
        private async Task<IOperationResult<TDrawingView>> CreateDrawingViewAsync<TDrawingView, TAreaComponent>(int drawingThemeId, ColoringDrawingAreaModel[] areas, ColoringResourceType resourceType, CancellationToken token)
            where TDrawingView : IColoringDrawingView<TAreaComponent>
            where TAreaComponent : IColoringDrawingAreaComponent
        {
            var viewResult = await CreateViewAsync<TDrawingView>(_coloringPathResolver.ResolveDrawingViewPath(drawingThemeId, resourceType), token);

            if (viewResult.IsCompleted)
            {
                var drawingView = viewResult.Result;

                // With null or empty areas the view is returned unpainted, exactly as loaded.
                if (!areas.IsNullOrEmpty())
                {
                    await _coloringPainterApplier.RefreshDrawingAsync(drawingView, areas, resourceType, token);

                    // Cancellation during painting disposes the partly prepared view and returns
                    // an empty result instead of the loaded one.
                    if (token.IsCancellationRequested)
                    {
                        drawingView.Dispose();
                        return new OperationResult<TDrawingView>();
                    }
                }
            }
            // A load that did not complete is passed through as it is.
            return viewResult;
        }

        private Task<IOperationResult<TView>> CreateViewAsync<TView>(string path, CancellationToken token) where TView : IContentView
        {
            // Every view in this factory loads with DownloadSettings.Default; AsInterfaceAsync
            // turns the command's result into IOperationResult<TView>.
            return _createResourceCommand.ExecuteAsync<TView>(path, DownloadSettings.Default, token).AsInterfaceAsync();
        }
    }
}
