/*
 * Holds the server reply to a craft spend: game data, initial and current inventory, progress, the
 * pass map, processed rounds and market state. Its reward enumeration flattens every reward of
 * every processed tier of every round into one sequence. When rounds is null, the sequence is
 * empty.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.Communication;
using BB.Features.Communication.Rewards.Dto;
using BB.Features.SaveUpGame.Common.Dto;
using BB.Features.Craft.Common.Communication.Dto;
using BB.Features.Market.Common.Communication.Dto;
using BB.Features.Shared.Components.ProgressPassComponent.Infrastructure.Dtos;

using Core.Utils;

namespace BB.Features.Craft.Common.Communication.Contract
{
    internal class CraftSpendResponseDto : SaveUpResponseDto, IDataEnumerator<RewardDto>
    {
        public CraftGameDataDto gameData;
        public CraftInventoryDto initialInventory;
        public CraftInventoryDto inventory;
        public CraftProgressDto progress;
        public ProgressPassDto map;
        public CraftProcessedRoundDto[] rounds;
        public MarketDto market;

        /// <summary>
        /// A round whose processedTiers is null adds nothing. For example, one round whose two
        /// tiers hold 1 and 2 rewards, plus a round with null tiers, yields 3 rewards.
        /// </summary>
        IEnumerable<RewardDto> IDataEnumerator<RewardDto>.Enumerate()
        {
            return rounds
                ?.SelectMany(x => x.processedTiers
                    ?.SelectMany(y => y.rewards)
                       ?? Array<RewardDto>.Empty)
                   ?? Array<RewardDto>.Empty;
        }
    }
}
