/*
 * Maps one ColoringDto in two ways: into the coloring info model and into the per-round model.
 */
using BB.Features.Communication.Authentication.Dto;
using BB.Bingo.RoomModules.Coloring.Common.Models;

namespace BB.Bingo.RoomModules.Coloring.Common
{
	internal interface IColoringDataConverter
	{
		ColoringInfoModel ToInfoModel(ColoringDto dto);
		ColoringRoundModel ToRoundModel(ColoringDto dto);
	}
}
