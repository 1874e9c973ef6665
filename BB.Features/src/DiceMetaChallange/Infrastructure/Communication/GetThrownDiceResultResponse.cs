/*
 * Server reply to a throw, carrying the is_dice_no and maintenance flags, steps, dice values, item
 * progress, the tier change flag and two reward arrays.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.Communication;
using BB.Features.Communication.Authentication.Dto.RoomModules.DiceMeta;
using BB.Features.Communication.Rewards.Dto;
using BB.Features.FeaturedSystem.Dto;

namespace BB.Features.DiceMetaChallange.Infrastructure.Communication
{
    internal class GetThrownDiceResultResponse
        : IDataEnumerator<FeatureDto>, IDataEnumerator<RewardDto>
    {
        public bool is_maintenance;
        public bool is_dice_no;
        public FeatureDto[] features;
        public DiceMetaPinStepDto[] steps;
        public int[] dices;
        public DiceMetaItemsProgressDto itemsProgress;
        public bool tierChanged;
        public RewardDto[] processedTierRewards;
        public RewardDto[] processedRewards;

        IEnumerable<FeatureDto> IDataEnumerator<FeatureDto>.Enumerate() =>
            features ?? Enumerable.Empty<FeatureDto>();

        /// <summary>
        /// Only processedTierRewards is exposed as RewardDto, with an empty fallback on null, and
        /// processedRewards is left out. This method is public, while the FeatureDto enumeration is
        /// explicit and reachable only through that interface.
        /// </summary>
        public IEnumerable<RewardDto> Enumerate() =>
            processedTierRewards ?? Enumerable.Empty<RewardDto>();
    }
}
