/*
 * Splits a daub-and-fill DTO into an info model holding the skin name and a round model holding
 * the late-bingo and side-widget flags from its settings.
 */
using BB.Bingo.RoomModules.DaubAndFill.Common.Models;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.RoomModules.DaubAndFill.Common
{
	internal class DaubAndFillDataConverter : IDaubAndFillDataConverter
	{
		public DaubAndFillInfoModel ToInfoModel(DaubAndFillDto dto)
		{
			return new DaubAndFillInfoModel(dto.skinName);
		}

		public DaubAndFillRoundModel ToRoundModel(DaubAndFillDto dto)
		{
			return new DaubAndFillRoundModel(dto.settings.isLateBingoActive, dto.settings.isRoundSideWidgetActive);
		}
	}
}
