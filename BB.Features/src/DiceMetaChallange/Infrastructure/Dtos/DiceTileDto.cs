/*
 * Server form of one tile: action type, index, parameter with an optional previous value, and
 * rewards.
 */
using BB.Features.Communication.Rewards.Dto;

namespace BB.Features.DiceMetaChallange.Infrastructure.Dtos
{
    public class DiceTileDto
    {
        public int actionType;
        public int tileIndex;
        public int paramValue;
        public int? oldParamValue;
        public RewardDto[] rewards;
    }
}
