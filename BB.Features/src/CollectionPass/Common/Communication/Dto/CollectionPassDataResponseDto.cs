/*
 * Server response to applying a pass. It exposes its rewards and its woo data through two
 * enumerator interfaces.
 */
using System.Collections.Generic;
using BB.Features.Communication;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Communication.Rewards.Dto;
using Newtonsoft.Json;
using BB.Features.Communication.Converters;

namespace BB.Features.CollectionPass.Common.Communication.Dto
{
    public class CollectionPassDataResponseDto : IDataEnumerator<RewardDto>, IDataEnumerator<WooDto>
    {
        public CollectionPassUseDto collectionPass;

        public CityModuleDto cityModules;

        [JsonConverter(typeof(DefaultInstanceInsteadOfEmptyArrayConverter))]
        public WooDto woo;

        public IEnumerable<RewardDto> Enumerate()
        {
            // With no collection reward, nothing is yielded, and the complete-collection rewards
            // are skipped too. Otherwise the collection reward comes first, followed by each
            // complete-collection reward.
            if (collectionPass.collectionReward == null)
                yield break;

            yield return collectionPass.collectionReward;

            foreach (var completeCollectionReward in collectionPass.completeCollectionRewards)
                yield return completeCollectionReward;

        }

        IEnumerable<WooDto> IDataEnumerator<WooDto>.Enumerate()
        {
            // A missing woo yields an empty sequence, not null.
            return woo != null ? new[] { woo } : new WooDto[0];
        }
    }
}
