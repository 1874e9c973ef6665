/*
 * Result of recomplete: rewards, refreshed album data, and features. Reward enumeration is public,
 * while feature enumeration is explicit, so features can be reached only through
 * IDataEnumerator<FeatureDto>. Both fall back to an empty sequence when IsNullOrEmpty is true for
 * their array.
 */
using BB.Features.Communication;
using BB.Features.Communication.Rewards.Dto;
using BB.Features.FeaturedSystem.Dto;
using BB.Utils;

using System.Collections.Generic;
using System.Linq;

#pragma warning disable 649

namespace BB.Features.Albums.Common.Communication
{
    public class RecompleteResponse : IDataEnumerator<RewardDto>, IDataEnumerator<FeatureDto>
    {
        public RewardDto[] rewards;
        public GetDataResponse album_data;
        public bool is_maintenance;
        public FeatureDto[] features;

        public IEnumerable<RewardDto> Enumerate()
        {
            return rewards.IsNullOrEmpty() ? Enumerable.Empty<RewardDto>() : rewards;
        }

        IEnumerable<FeatureDto> IDataEnumerator<FeatureDto>.Enumerate()
        {
            return features.IsNullOrEmpty() ? Enumerable.Empty<FeatureDto>() : features;
        }
    }
}
