/*
 * Server reply to the data request: a maintenance flag, the minigame state and feature updates.
 * Feature enumeration yields an empty sequence when no features array arrives.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.DiceMetaChallange.Infrastructure.Dtos;
using BB.Features.Communication;
using BB.Features.FeaturedSystem.Dto;

namespace BB.Features.DiceMetaChallange.Infrastructure.Communication
{
    internal class GetDiceMetaDataResponse : IDataEnumerator<FeatureDto>
    {
        public bool is_maintenance;
        public DiceMetaMinigameDto dice_meta;
        public FeatureDto[] features;

        IEnumerable<FeatureDto> IDataEnumerator<FeatureDto>.Enumerate() =>
            features ?? Enumerable.Empty<FeatureDto>();
    }
}
