/*
 * A crafting wheel, made up of a string key and its reward list.
 */
using BB.Features.Communication.Rewards.Dto;

#pragma warning disable 649

namespace BB.Features.Albums.Common.Communication
{
    public class CraftingWheelDto
    {
        public string key;
        public RewardDto[] rewards;
    }
}
