/*
 * Wraps only the hidden-objects GameDataDto, the same type that HiddenObjectsDto.gameData uses.
 */
using BB.Features.HiddenObjects.Common.Communication.Dtos;

namespace BB.Features.Communication.Authentication.Dto
{
    public class HiddenObjectsMetaEventDto
    {
        public GameDataDto gameData;
    }
}
