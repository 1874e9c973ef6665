/*
 * Album configuration holds the stage definitions and the rewards for the whole album.
 */
using BB.Features.Communication.Rewards.Dto;

namespace BB.Features.PickPack.Communication.Dtos.GetData.Album
{
    internal class AlbumConfigurationDto
    {
        public StageConfigurationDto[] stages;
        public RewardDto[] rewards;
    }
}
