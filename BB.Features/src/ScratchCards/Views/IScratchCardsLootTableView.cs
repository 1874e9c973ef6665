/*
 * A loot table view that sets up item, progress, super and ordinary loot sections and has Static,
 * Open and asynchronous CloseAsync calls. CloseClicked reports a close click, and progress loot
 * takes the current and old values as longs.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Assets;

namespace BB.Features.ScratchCards.Views
{
    internal interface IScratchCardsLootTableView : IContentView
    {
        event Action CloseClicked;
        void SetUpItemsLoot(IContentView itemView);
        void SetUpProgressSymbol(int cardNumber);
        void SetUpProgressLoot(long currentValue, long oldValue);
        void SetUpSuperLoot(IReadOnlyList<IScratchCardsLootTableRewardContainerView> lootContainers);
        void SetUpOrdinaryLoot(IReadOnlyList<IScratchCardsLootTableRewardContainerView> lootContainers);
        void Static();
        void Open();
        Task CloseAsync();
    }
}
