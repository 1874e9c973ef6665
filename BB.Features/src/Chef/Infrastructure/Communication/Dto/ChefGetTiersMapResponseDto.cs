/*
 * Tiers map reply: completed tier id, tier progress, points amount, the tier list and rewards,
 * plus a settable Timestamp. Enumerate yields the rewards, or an empty sequence when they are
 * null. ToModel passes the three counters in that order and converts each tier with ToTierModel
 * into a new array, keeping the tier order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Features.Chef.Domain.Models;
using BB.Features.Communication;
using BB.Features.Communication.Rewards.Dto;

namespace BB.Features.Chef.Infrastructure.Communication.Dto
{
    internal class ChefGetTiersMapResponseDto : INeedTimestamp, IDataEnumerator<RewardDto>
    {
        public int completedTierId;
        public int tierProgress;
        public int pointsAmount;
        public ChefTierDto[] tiers;
        public RewardDto[] rewards;

        public DateTime Timestamp { get; set; }

        public IEnumerable<RewardDto> Enumerate() => rewards ?? Enumerable.Empty<RewardDto>();
    }

    internal static class ChefGetTiersMapResponseDtoExtensions
    {
        public static ChefTiersMapModel ToModel(this ChefGetTiersMapResponseDto dto)
        {
            return new ChefTiersMapModel(dto.completedTierId, dto.tierProgress, dto.pointsAmount,
                dto.tiers.Select(t => t.ToTierModel()).ToArray());
        }
    }
}
