/*
 * Converts between the DTOs of IColoringApi and the models of IColoringCommunicationService. Every
 * response DTO maps to a SaveUpDataModel of its model type.
 */
using BB.Features.Coloring.Common.Communication.Dto.Drawing;
using BB.Features.Coloring.Common.Communication.Dto.Root;
using BB.Features.Coloring.Common.Models;
using BB.Features.Coloring.Common.Models.Drawing;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.SaveUpGame.Common;

namespace BB.Features.Coloring.Common.Converters;

internal interface IColoringConverter
{
	SaveUpDataModel<ColoringStudioDataModel> ConvertToStudioDataModel(ColoringGetStudioDataResponseDto dto);

	SaveUpDataModel<ColoringDrawingDataModel> ConvertToDrawingDataModel(ColoringGetDrawingDataResponseDto dto);

	SaveUpDataModel<ColoringSyncDrawingModel> ConvertToSyncDrawingModel(ColoringSyncDrawingResponseDto dto);

	SaveUpDataModel<ColoringSubmitDrawingModel> ConvertToSubmitDrawingModel(ColoringSubmitDrawingResponseDto dto);

	SaveUpDataModel<ColoringCloseDrawingModel> ConvertToCloseDrawingModel(ColoringCloseDrawingResponseDto dto);

	SaveUpDataModel<ColoringPlayerGalleryModel> ConvertToPlayerGalleryModel(ColoringGetPlayerGalleryResponseDto dto);

	/// <summary>
	/// The players response becomes a ColoringGalleryUserModel array rather than a single model
	/// object.
	/// </summary>
	SaveUpDataModel<ColoringGalleryUserModel[]> ConvertToGetPlayersModel(ColoringGetPlayersResponseDto dto);

	SaveUpDataModel<FeatureModel[]> ConvertToCloseStudioFeaturesModel(ColoringCloseStudioResponseDto dto);

	/// <summary>
	/// The one request-side conversion in this contract. It turns area models into the
	/// ColoringDrawingAreaDto array that the sync, submit and close calls on IColoringApi require.
	/// </summary>
	ColoringDrawingAreaDto[] ConvertToAreasDto(ColoringDrawingAreaModel[] models);
}
