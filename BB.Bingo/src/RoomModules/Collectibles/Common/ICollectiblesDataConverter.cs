/*
 * Declares a one-way mapping from a collectibles DTO to the collectibles info model.
 */
using BB.Features.Communication.Authentication.Dto;
using BB.Bingo.RoomModules.Collectibles.Common.Models;

namespace BB.Bingo.RoomModules.Collectibles.Common
{
	internal interface ICollectiblesDataConverter
	{
		CollectiblesInfoModel ToInfoModel(CollectiblesDto dto);
	}
}
