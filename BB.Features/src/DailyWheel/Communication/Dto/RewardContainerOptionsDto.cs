/*
 * Display strings for a reward container, held as RewardContainerDto.options; every field, even
 * amounts and durations, is a string.
 */
namespace BB.Features.DailyWheel.Communication.Dto
{
    public class RewardContainerOptionsDto
    {
        public string asset;
        public string title;
        public string description;
        public string rarity;
        public string album_reward_amount;
        public string gift_text;
        public string gift_image;
        public string gift_duration;
    }
}
