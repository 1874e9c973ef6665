/*
 * Maps the server module DTO onto WaitRackTipsInfoModel field by field. The DTO's
 * timeToDisableBeforeRound becomes SecondsBeforeRoundToDisable, and the tips array reference is
 * passed on as it is.
 */
using BB.Bingo.RoomModules.WaitRackTips.Common.Models;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.RoomModules.WaitRackTips.Common
{
	internal class WaitRackTipsDataConverter : IWaitRackTipsDataConverter
	{
		public WaitRackTipsInfoModel ToInfoModel(WaitRackTipsDto dto)
		{
			return new WaitRackTipsInfoModel(
				dto.autoSwapIntervalMs,
				dto.tips,
				dto.skinName,
				dto.timeToDisableBeforeRound
			);
		}
	}
}
