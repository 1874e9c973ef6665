/*
 * Model-level counterpart of IColoringApi, with one method per API call. Each returns an
 * IOperationResult wrapping a SaveUpDataModel of the converted model, matching a method of
 * IColoringConverter. Every call takes a cancellation token. Areas arrive as
 * ColoringDrawingAreaModel arrays, with no separate auto-painted id array as in IColoringApi.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Coloring.Common.Models;
using BB.Features.Coloring.Common.Models.Drawing;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.SaveUpGame.Common;
using Core;

namespace BB.Features.Coloring.Common.Communication.Services;

internal interface IColoringCommunicationService
{
	Task<IOperationResult<SaveUpDataModel<ColoringStudioDataModel>>> GetStudioDataAsync(int coloringId, IViewContext viewContext, CancellationToken cancellationToken);

	Task<IOperationResult<SaveUpDataModel<ColoringDrawingDataModel>>> GetDrawingDataAsync(int coloringId, int drawingId, string userId, IViewContext viewContext, CancellationToken cancellationToken);

	/// <summary>
	/// Unlike submit and close, sync takes no IViewContext, so its implementation gets no view
	/// context for that request.
	/// </summary>
	Task<IOperationResult<SaveUpDataModel<ColoringSyncDrawingModel>>> SyncDrawingAsync(int coloringId, int drawingId, ColoringDrawingAreaModel[] areas, CancellationToken cancellationToken);

	Task<IOperationResult<SaveUpDataModel<ColoringSubmitDrawingModel>>> SubmitDrawingAsync(int coloringId, int drawingId, ColoringDrawingAreaModel[] areas, IViewContext viewContext, CancellationToken cancellationToken);

	Task<IOperationResult<SaveUpDataModel<ColoringCloseDrawingModel>>> ProcessCloseDrawingAsync(int coloringId, int drawingId, ColoringDrawingAreaModel[] areas, IViewContext viewContext, CancellationToken cancellationToken);

	Task<IOperationResult<SaveUpDataModel<ColoringPlayerGalleryModel>>> GetPlayerGalleryAsync(int coloringId, string userId, IViewContext viewContext, CancellationToken cancellationToken);

	Task<IOperationResult<SaveUpDataModel<ColoringGalleryUserModel[]>>> GetPlayersAsync(int coloringId, IViewContext viewContext, CancellationToken cancellationToken);

	/// <summary>
	/// Pairs with IColoringApi.CloseStudioAsync and ConvertToCloseStudioFeaturesModel. The
	/// studio-close response becomes an array of FeatureModel, and no view context is passed.
	/// </summary>
	Task<IOperationResult<SaveUpDataModel<FeatureModel[]>>> GetCloseStudioFeaturesAsync(int coloringId, CancellationToken cancellationToken);
}
