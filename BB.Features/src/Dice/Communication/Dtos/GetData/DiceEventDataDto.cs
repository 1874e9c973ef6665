/*
 * Wraps the dice event's reward array in a single object.
 */
using BB.Features.Communication.Rewards.Dto;

namespace BB.Features.Dice.Communication.Dtos.GetData
{
    public class DiceEventDataDto
    {
        public RewardDto[] rewards;
    }
}
