/*
 * Converts the collectibles DTO into an info model that carries only the skin name. A null DTO
 * yields null, which the info provider reports as inactive.
 */
using BB.Bingo.RoomModules.Collectibles.Common.Models;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.RoomModules.Collectibles.Common
{
    internal class CollectiblesDataConverter : ICollectiblesDataConverter
    {
        public CollectiblesInfoModel ToInfoModel(CollectiblesDto dto)
        {
            if (dto is null) return null;
            return new CollectiblesInfoModel(dto.skinName);
        }
    }
}
