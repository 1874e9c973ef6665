/*
 * Holds the craft feature's shared state: the current game id, the theme name and two symbol
 * balances kept in observable values. Every balance write goes through an ObservableObject whose
 * change handler first updates the badge data repository, keyed by item type and the current
 * GameId, and then raises the matching public event. Reward methods add to the current balance,
 * while the setup and update methods replace it with a server value. SetupContext writes the game
 * data before the balances, so the repository updates caused by those writes already carry the new
 * GameId.
 */
using System;
using BB.Features.Craft.Common.Models;
using BB.Features.FeaturedDocks;
using BB.Utils;
using static BB.Features.FeaturedDocks.FeaturedDocksRepositoryExtensions;
using ItemType = BB.Features.FeaturedDocks.Models.ItemType;

namespace BB.Features.Craft.Common
{
    internal class CraftDataContext : ICraftDataProvider, ICraftEventDispatcher, ICraftDataUpdater
    {
        private readonly IFeaturedDocksBadgeDataRepository _badgeDataRepository;
        private readonly ObservableObject<int> _craftSymbolsBalance = new ObservableObject<int>();
        private readonly ObservableObject<int> _craftMarketSymbolsBalance = new ObservableObject<int>();

        /// <summary>
        /// Both events start with an empty handler, so they can be raised without a null check even
        /// when nothing has subscribed.
        /// </summary>
        public event Action<int> SymbolsBalanceUpdated = a => { };
        public event Action<int> MarketSymbolsBalanceUpdated = a => { };

        public CraftDataContext(IFeaturedDocksBadgeDataRepository badgeDataRepository)
        {
            _badgeDataRepository = badgeDataRepository;
            _craftSymbolsBalance.ValueChanged += OnCraftSymbolsBalanceChanged;
            _craftMarketSymbolsBalance.ValueChanged += OnCraftMarketSymbolsBalanceChanged;
        }

        public bool IsContextInitialized { get; private set; }
        public int GameId { get; private set; }
        public string ThemeName { get; private set; }
        public int SymbolsBalance => _craftSymbolsBalance.Value;
        public int MarketSymbolsBalance => _craftMarketSymbolsBalance.Value;

        public void GiveCraftSymbols(BB.Features.Models.Rewards.RewardModel reward)
        {
            // This uses the craft points from the reward options when Options, Craft and Points
            // are all present, and otherwise falls back to Amount cast to int. For example, Points
            // 5 with Amount 100 adds 5, but with Options null it adds 100.
            var rewardCount = (int?)reward.Options?.Craft?.Points ?? (int)reward.Amount;
            UpdateCraftSymbolsBalance(SymbolsBalance + rewardCount);
        }

        public void GiveCraftMarketCurrency(BB.Features.Models.Rewards.RewardModel reward)
        {
            var rewardCount = (int?)reward.Options?.Market?.Points ?? (int)reward.Amount;
            UpdateMarketSymbolsBalance(MarketSymbolsBalance + rewardCount);
        }

        public void UpdateBalances(CraftInventoryModel inventoryModel)
        {
            UpdateCraftSymbolsBalance(inventoryModel.EventSymbolsBalance);
            UpdateMarketSymbolsBalance(inventoryModel.MarketSymbolsBalance);
        }

        public void UpdateMarketSymbolsBalance(int value)
        {
            _craftMarketSymbolsBalance.Value = value;
        }

        public void SetupContext(CraftBadgeDataModel badgeDataModel)
        {
            UpdateGameData(badgeDataModel.GameId, badgeDataModel.ThemeName);
            UpdateCraftSymbolsBalance(badgeDataModel.EventSymbolsBalance);
            UpdateMarketSymbolsBalance(badgeDataModel.MarketSymbolsBalance);
            // Only SetupContext sets this flag. UpdateData changes the game data but leaves the
            // flag as it is.
            IsContextInitialized = true;
        }

        public void UpdateData(CraftGameDataModel gameData)
        {
            // Only the game id and theme change here. The balances are kept, so no repository
            // update or event follows.
            UpdateGameData(gameData.GameId, gameData.ThemeName);
        }

        private void UpdateGameData(int gameId, string themeName)
        {
            GameId = gameId;
            ThemeName = themeName;
        }

        private void UpdateCraftSymbolsBalance(int value)
        {
            _craftSymbolsBalance.Value = value;
        }

        private void OnCraftSymbolsBalanceChanged(int balance)
        {
            // GameId is read at the moment the balance changes, so counters are recorded against
            // whichever game was set last.
            _badgeDataRepository.UpdateCounter(ItemType.Craft, GameId, balance);
            SymbolsBalanceUpdated(balance);
        }

        private void OnCraftMarketSymbolsBalanceChanged(int balance)
        {
            _badgeDataRepository.UpdateCounter(ItemType.Market, GameId, balance);
            MarketSymbolsBalanceUpdated(balance);
        }
    }
}
