/*
 * Creates the coloring views asynchronously. Each call returns its view wrapped in an
 * IOperationResult and takes a cancellation token. Drawing views come in two kinds.
 * CreateDrawingViewAsync gives the plain view that studio drawing components and the gallery popup
 * accept. CreateDrawingTouchViewAsync gives the touch view that the editor popup takes through
 * SetConfigureDrawingView.
 */
using BB.Assets;
using BB.Features.Coloring.Common.Drawing;
using BB.Features.Coloring.Common.Drawing.Views;
using BB.Features.Coloring.Common.DrawingEditor.Views;
using BB.Features.Coloring.Common.DrawingGallery.Views;
using BB.Features.Coloring.Common.Models;
using BB.Features.Coloring.Common.Models.Drawing;
using BB.Features.Coloring.Common.Models.Palette;
using BB.Features.Coloring.Common.Studio.Views;
using BB.Features.Coloring.Common.Tutorial.Views;
using BB.Features.Coloring.Common.Win.Views;
using BB.Features.Models.Rewards;
using Core;
using System.Threading.Tasks;

namespace BB.Features.Coloring.Common.Resources;

internal interface IColoringViewFactory
{
	/// <summary>
	/// Besides the theme id, the studio popup needs the reward models and the bonus drawing model.
	/// </summary>
	Task<IOperationResult<IColoringStudioPopupView>> CreateStudioPopupViewAsync(int themeId, RewardModel[] rewardViews, ColoringDrawingModel bonusDrawing, System.Threading.CancellationToken token);

	/// <summary>
	/// The editor popup is built from the drawing model and its drawing config.
	/// </summary>
	Task<IOperationResult<IColoringDrawingEditorPopupView>> CreateDrawingEditorPopupViewAsync(int themeId, ColoringDrawingModel drawing, ColoringDrawingConfig drawingConfig, System.Threading.CancellationToken token);

	/// <summary>
	/// Keyed by pack key, painter type and painter key, the same inputs as
	/// IColoringPathResolver.ResolvePackPreviewViewPath.
	/// </summary>
	Task<IOperationResult<IContentView>> CreatePackPreviewViewAsync(string packKey, ColoringPainterType painterType, string painterKey, System.Threading.CancellationToken token);

	/// <summary>
	/// Takes both the popup themeId and the drawingThemeId, the areas to render, the rewards, and
	/// whether to show the share checkbox.
	/// </summary>
	Task<IOperationResult<IColoringDrawingCompletedPopupView>> CreateDrawingCompletedPopupViewAsync(int themeId, int drawingThemeId, ColoringDrawingAreaModel[] areas, RewardModel[] rewards, bool shouldShowShareCheckbox, System.Threading.CancellationToken token);

	Task<IOperationResult<IColoringAlbumPrizePopupView>> CreateAlbumPrizePopupViewAsync(int themeId, RewardModel[] rewards, bool shouldShowShareCheckbox, System.Threading.CancellationToken token);

	Task<IOperationResult<IColoringPaintAgainPopupView>> CreatePaintAgainPopupViewAsync(int themeId, System.Threading.CancellationToken token);

	Task<IOperationResult<IColoringDrawingGalleryPopupView>> CreateDrawingGalleryPopupViewAsync(int themeId, System.Threading.CancellationToken token);

	Task<IOperationResult<IColoringDrawingView>> CreateDrawingViewAsync(int drawingThemeId, ColoringDrawingAreaModel[] areas, System.Threading.CancellationToken token);

	Task<IOperationResult<IColoringDrawingTouchView>> CreateDrawingTouchViewAsync(int drawingThemeId, ColoringDrawingAreaModel[] areas, System.Threading.CancellationToken token);

	Task<IOperationResult<IColoringTutorialView>> CreateTutorialViewAsync(int themeId, System.Threading.CancellationToken token);

	Task<IOperationResult<IColoringMissionRewardWrapperView>> CreateMissionRewardWrapperViewAsync(int themeId, System.Threading.CancellationToken token);

	Task<IOperationResult<IColoringSubmitRequestPopupView>> CreateSubmitRequestPopupViewAsync(int themeId, System.Threading.CancellationToken token);
}
