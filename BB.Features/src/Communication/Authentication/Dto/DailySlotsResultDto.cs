/*
 * Daily slots result that exposes its features and rewards through two IDataEnumerator interfaces.
 * Both are implemented explicitly, so each Enumerate is reachable only through a cast to the
 * matching interface.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.Communication.Converters;
using BB.Features.Communication.Rewards.Dto;
using BB.Features.FeaturedSystem.Dto;
using BB.Utils;
using Newtonsoft.Json;

namespace BB.Features.Communication.Authentication.Dto
{
    public class DailySlotsResultDto : IDataEnumerator<FeatureDto>, IDataEnumerator<RewardDto>
    {
        public BonusReelDto bonus_reel;

        public string payout_win;

        public RewardDto[] rewards;

        public FeatureDto[] features;

        [JsonConverter(typeof(CommaSeparatedStringConverter<int>))]
        public int[] reel_symbols = new int[0];

        /// <summary>
        /// Returns an empty sequence rather than null when features is absent.
        /// </summary>
        IEnumerable<FeatureDto> IDataEnumerator<FeatureDto>.Enumerate() => features ?? Enumerable.Empty<FeatureDto>();

        /// <summary>
        /// Builds a fresh list with top-level rewards first, then bonus_reel rewards, skipping
        /// either part when IsNullOrEmpty reports it. For example, 2 rewards plus 1 bonus reward
        /// yield 3, and a missing bonus_reel yields only the 2. The result is never null.
        /// </summary>
        IEnumerable<RewardDto> IDataEnumerator<RewardDto>.Enumerate()
        {
            List<RewardDto> enumerate = new List<RewardDto>();

            if (!rewards.IsNullOrEmpty())
            {
                enumerate.AddRange(rewards);
            }

            if (bonus_reel != null && !bonus_reel.rewards.IsNullOrEmpty())
            {
                enumerate.AddRange(bonus_reel.rewards);
            }

            return enumerate;
        }
    }
}
