/*
 * Maps one DaubAndFillDto in two ways: into the daub-and-fill info model and into the per-round
 * model.
 */
using BB.Features.Communication.Authentication.Dto;
using BB.Bingo.RoomModules.DaubAndFill.Common.Models;

namespace BB.Bingo.RoomModules.DaubAndFill.Common
{
	internal interface IDaubAndFillDataConverter
	{
		DaubAndFillInfoModel ToInfoModel(DaubAndFillDto dto);
		DaubAndFillRoundModel ToRoundModel(DaubAndFillDto dto);
	}
}
