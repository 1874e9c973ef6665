/*
 * Holds one scratch card that can be bought: its id, title, type, price, loot table, max-win
 * rewards, an optional promo badge reward and an optional end time, all fixed when it is built.
 */
using System;
using System.Collections.Generic;
using BB.Features.Models.Rewards;

namespace BB.Features.ScratchCards.Models
{
    class ScratchCardsCardModel
    {
        private readonly bool _showPromoBadge;

        public readonly int CardId;
        public readonly string Title;
        public readonly ScratchCardsSubGameCardType Type;
        public readonly ScratchCardsSubGamePriceModel Price;
        public readonly IReadOnlyList<ScratchCardsLootTableItemModel> LootTable;
        public readonly IReadOnlyList<RewardModel> MaxWinByRewards;
        public readonly RewardModel PromoBadgeReward;
        public readonly DateTime? EndTime;

        public ScratchCardsCardModel(int cardId, string title, int type, ScratchCardsSubGamePriceModel price, bool showPromoBadge, IReadOnlyList<ScratchCardsLootTableItemModel> lootTable, IReadOnlyList<RewardModel> maxWinByRewards, RewardModel promoBadgeReward, DateTime? endTime)
        {
            CardId = cardId;
            Title = title;
            // A C# cast accepts any int, so a value with no named member in the enum passes
            // through unchanged.
            Type = (ScratchCardsSubGameCardType)type;
            Price = price;
            _showPromoBadge = showPromoBadge;
            LootTable = lootTable;
            MaxWinByRewards = maxWinByRewards;
            PromoBadgeReward = promoBadgeReward;
            EndTime = endTime;
        }

        /// <summary>
        /// The badge counts as active only when the flag is set and a badge reward exists. The raw
        /// flag is private, so an active badge always has a reward to show.
        /// </summary>
        public bool IsBadgeActive => _showPromoBadge && PromoBadgeReward != null;
    }
}
