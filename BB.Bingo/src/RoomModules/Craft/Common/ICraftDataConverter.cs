/*
 * Maps one CraftCityDto in two ways: into the craft info model and into the per-round model.
 */
using BB.Features.Communication.Authentication.Dto;
using BB.Bingo.RoomModules.Craft.Common.Models;

namespace BB.Bingo.RoomModules.Craft.Common
{
	internal interface ICraftDataConverter
	{
		CraftInfoModel ToInfoModel(CraftCityDto cityDto);
		CraftRoundModel ToRoundModel(CraftCityDto cityDto);
	}
}
