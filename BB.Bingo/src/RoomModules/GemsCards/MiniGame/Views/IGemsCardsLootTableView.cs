/*
 * Loot table for one card. Chest and gem containers are sized by counts, and gem rewards are set
 * plainly or as a promo with an old value. Reward containers go into either the top layout or the
 * super-items layout. It can open its info or round part, raises CloseRequested and closes
 * asynchronously.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Assets;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.GemsCards.MiniGame.Views
{
    public interface IGemsCardsLootTableView : IContentView
    {
        event Action CloseRequested;

        IReadOnlyList<ContainerNode> ChestPlaceholders { get; }
        void SetupChests(int chestsCount);
        void SetupGemsContainer(int gemsEntitiesCount);
        void SetupGemsRewards(long currentReward);
        void SetupPromoGemsRewards(long currentReward, long oldReward);
        void AddToTopLayout(IGemsCardsLootTableRewardContainerView view);
        void AddToSuperItemsLayout(IGemsCardsLootTableRewardContainerView view);
        void OpenInfo();
        void OpenRound();
        Task CloseAsync();
    }
}
