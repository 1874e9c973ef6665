/*
 * Describes one outcome entry: the tiles it covers, a reward to show, and current and old reward
 * lists. The constructor computes the win type once from the tile types, and IsOrdinalWin groups
 * regular, item and super wins apart from progressive and gem wins.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Features.Models.Rewards;
using BB.Utils;

namespace BB.Features.ScratchCards.Models
{
    internal class ScratchCardsSummaryItemModel
    {
        public readonly IReadOnlyList<ScratchCardsCardEntityModel> Entities;
        public readonly RewardModel ViewReward;
        public readonly IReadOnlyList<RewardModel> CurrentRewards;
        public readonly IReadOnlyList<RewardModel> OldRewards;
        
        public readonly ScratchCardsWinType WinType;
        public readonly long Amount;

        public ScratchCardsSummaryItemModel(IReadOnlyList<ScratchCardsCardEntityModel> entities, RewardModel viewReward,
            IReadOnlyList<RewardModel> currentRewards, IReadOnlyList<RewardModel> oldRewards)
        {
            Entities = entities;
            ViewReward = viewReward;
            CurrentRewards = currentRewards;
            OldRewards = oldRewards;
            WinType = GetWinType(entities);
            // Amount counts reward entries, not their quantities, so currentRewards must not be
            // null.
            Amount = currentRewards.Count;
        }

        public bool IsOrdinalWin => WinType.In(ScratchCardsWinType.RegularWin, ScratchCardsWinType.ItemWin,
            ScratchCardsWinType.SuperItemWin, ScratchCardsWinType.SuperItemBigWin);

        static ScratchCardsWinType GetWinType(IReadOnlyList<ScratchCardsCardEntityModel> entities)
        {
            // Exactly three super tiles give SuperItemBigWin, while two super tiles fall through
            // to SuperItemWin below.
            if (entities.Count == 3)
                if (entities.All(e => e.Type == ScratchCardsTileType.Super))
                    return ScratchCardsWinType.SuperItemBigWin;

            // The order of checks matters. An empty list passes every All check, so it returns
            // SuperItemWin, and a mix of tile types falls through to RegularWin.
            if (entities.All(e => e.Type == ScratchCardsTileType.Super))
                return ScratchCardsWinType.SuperItemWin;

            if (entities.All(e => e.Type == ScratchCardsTileType.Progressive))
                return ScratchCardsWinType.ProgressiveWin;

            if (entities.All(e => e.Type == ScratchCardsTileType.Item))
                return ScratchCardsWinType.ItemWin;

            if (entities.All(e => e.Type == ScratchCardsTileType.Gem))
                return ScratchCardsWinType.GemWin;

            return ScratchCardsWinType.RegularWin;
        }
    }
}
