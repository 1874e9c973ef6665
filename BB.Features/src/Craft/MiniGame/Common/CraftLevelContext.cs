/*
 * Holds the shared state of one craft mini-game level: the popup view and market presenter, plus
 * snapshots of game data, current round, inventory and progress pass. The snapshots are taken from
 * the open-game model and refreshed after each symbol spend.
 */
namespace BB.Features.Craft.MiniGame.Common;

using Animations;
using Views;
using BB.Features;
using BB.Features.Craft.Common.Models;
using BB.Features.Market.Presenters;
using BB.Features.Shared.Components.ProgressPassComponent.Domain.Model;

internal class CraftLevelContext : ICraftLevelContext
{
    public CraftLevelContext(ICraftMiniGamePopupView popupView, IMarketPresenter marketPresenter, CraftOpenGameModel openGameModel)
    {
        PopupView = popupView;
        MarketPresenter = marketPresenter;

        GameData = openGameModel.GameData;
        CurrentRound = openGameModel.CurrentRound;
        Inventory = openGameModel.Inventory;
        ProgressPass = openGameModel.ProgressPass;
    }

    public ICraftMiniGamePopupView PopupView { get; }

    public IMarketPresenter MarketPresenter { get; }

    public CraftGameDataModel GameData { get; private set; }

    public CraftRoundModel CurrentRound { get; private set; }

    public CraftInventoryModel Inventory { get; private set; }

    public ProgressPass ProgressPass { get; }

    /// <summary>
    /// Replaces the snapshots with the spend result; ProgressPass keeps the same instance and is
    /// updated in place.
    /// </summary>
    public void UpdateData(CraftSpendSymbolsModel spendSymbolsModel)
    {
        GameData = spendSymbolsModel.GameData;
        CurrentRound = spendSymbolsModel.CurrentRound;
        Inventory = spendSymbolsModel.Inventory;
        ProgressPass.UpdateData(spendSymbolsModel.ProgressPass);
    }

    /// <summary>
    /// A null argument keeps the current balance, e.g. UpdateInventory(newMarketSymbolsBalance: 5)
    /// keeps the event balance and sets the market balance to 5.
    /// </summary>
    public void UpdateInventory(int? newEventSymbolsData = null, int? newMarketSymbolsBalance = null)
    {
        Inventory = new CraftInventoryModel(
            newEventSymbolsData ?? Inventory.EventSymbolsBalance,
            newMarketSymbolsBalance ?? Inventory.MarketSymbolsBalance
        );
    }
}
