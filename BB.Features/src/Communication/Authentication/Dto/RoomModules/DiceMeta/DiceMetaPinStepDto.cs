/*
 * Internal data for one step: a tile index and the rewards attached to it.
 */
using BB.Features.Communication.Rewards.Dto;
using Core.Utils;

namespace BB.Features.Communication.Authentication.Dto.RoomModules.DiceMeta
{
    internal class DiceMetaPinStepDto
    {
        public int tileIndex;
        public RewardDto[] rewards;
    }
}
