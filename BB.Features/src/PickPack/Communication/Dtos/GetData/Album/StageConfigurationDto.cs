/*
 * Stage definition, whose id is matched to the inventory stage and whose stickers are left-joined
 * with progress.
 */
using BB.Features.Communication.Rewards.Dto;

namespace BB.Features.PickPack.Communication.Dtos.GetData.Album
{
    internal class StageConfigurationDto
    {
        public int id;
        public StickerConfigurationDto[] stickers;
        public RewardDto[] rewards;
    }
}
