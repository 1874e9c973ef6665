/*
 * Transport-level calls for the coloring game, built on plain ids, user ids and DTO arrays, with
 * each one returning a response DTO task.
 */
using System.Threading.Tasks;
using BB.Features.Coloring.Common.Communication.Dto.Drawing;
using BB.Features.Coloring.Common.Communication.Dto.Root;

namespace BB.Features.Coloring.Common.Communication.Api;

internal interface IColoringApi
{
	Task<ColoringGetStudioDataResponseDto> GetStudioDataAsync(int coloringId);

	Task<ColoringGetDrawingDataResponseDto> GetDrawingDataAsync(int coloringId, int drawingId, string userId);

	/// <summary>
	/// Sync, submit and close-drawing take the same payload: area DTOs plus the ids of auto-painted
	/// areas. IColoringConverter.ConvertToAreasDto builds those area DTOs from area models.
	/// </summary>
	Task<ColoringSyncDrawingResponseDto> SyncDrawingAsync(int coloringId, int drawingId, ColoringDrawingAreaDto[] areas, int[] autoPaintedAreaIds);

	Task<ColoringSubmitDrawingResponseDto> SubmitDrawingAsync(int coloringId, int drawingId, ColoringDrawingAreaDto[] areas, int[] autoPaintedAreaIds);

	Task<ColoringCloseDrawingResponseDto> ProcessCloseDrawingAsync(int coloringId, int drawingId, ColoringDrawingAreaDto[] areas, int[] autoPaintedAreaIds);

	Task<ColoringGetPlayerGalleryResponseDto> GetPlayerGalleryAsync(int coloringId, string userId);

	Task<ColoringGetPlayersResponseDto> GetPlayersAsync(int coloringId);

	Task<ColoringCloseStudioResponseDto> CloseStudioAsync(int coloringId);
}
