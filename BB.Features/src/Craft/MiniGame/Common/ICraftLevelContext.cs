/*
 * Holds the views, game data, inventory and progress pass of the running craft level. UpdateData
 * takes a spend result, and UpdateInventory takes new balances.
 */
using BB.Features.Craft.Common.Models;
using BB.Features.Craft.MiniGame.Views;
using BB.Features.Market.Presenters;
using BB.Features.Shared.Components.ProgressPassComponent.Domain.Model;

namespace BB.Features.Craft.MiniGame.Common
{
    internal interface ICraftLevelContext
    {
        ICraftMiniGamePopupView PopupView { get; }
        IMarketPresenter MarketPresenter { get; }
        CraftGameDataModel GameData { get; }
        CraftRoundModel CurrentRound { get; }
        CraftInventoryModel Inventory { get; }
        ProgressPass ProgressPass { get; }

        void UpdateData(CraftSpendSymbolsModel spendSymbolsModel);

        /// <summary>
        /// Both balances are optional and default to null, so a caller can pass either one alone by
        /// naming its parameter.
        /// </summary>
        void UpdateInventory(int? newEventSymbolsData = null, int? newMarketSymbolsBalance = null);
    }
}
