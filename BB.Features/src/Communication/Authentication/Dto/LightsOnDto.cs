/*
 * Settings and rewards for a lights-on round: art and sound names, dauber names, bulb counts, time
 * limit, and current plus old reward arrays.
 */
using BB.Features.Communication.Rewards.Dto;
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class LightsOnDto
    {
        /// <summary>
        /// Field names use the exact snake_case and camelCase spellings of the JSON keys, so
        /// renaming a field breaks the mapping.
        /// </summary>
        public string gfx;
        public string sfx;
        public string dauber_standard;
        public string dauber_super;
        public bool isHiddenMode;
        public int light_bulb_count;
        public int super_light_count;
        public int time_limit;
        public int super_light_rewards_count;
        public RewardDto[] rewards;
        public RewardDto[] old_rewards;
    }
}
