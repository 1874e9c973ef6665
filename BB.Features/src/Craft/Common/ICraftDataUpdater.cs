/*
 * Declares the write side of craft state: setting up context from badge data, updating game data,
 * and updating balances from an inventory or a single value.
 */
using BB.Features.Craft.Common.Models;

namespace BB.Features.Craft.Common
{
    public interface ICraftDataUpdater
    {
        void UpdateBalances(CraftInventoryModel inventoryModel);
        void UpdateMarketSymbolsBalance(int value);
        void SetupContext(CraftBadgeDataModel badgeDataModel);
        void UpdateData(CraftGameDataModel gameData);
    }
}
