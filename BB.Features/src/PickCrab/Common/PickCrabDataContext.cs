/*
 * Keeps the current game id, theme name and event-symbol balance in one object that acts as
 * provider, dispatcher and updater. Every balance write goes through an observable value. Its
 * change handler pushes the new count to the badge repository for the known game, then raises
 * SymbolsBalanceUpdated.
 */
using System;
using BB.Features.FeaturedDocks;
using BB.Features.FeaturedDocks.Models;
using BB.Features.Models.Rewards;
using BB.Features.PickCrab.Common.Models;
using BB.Utils;

namespace BB.Features.PickCrab.Common
{
    internal class PickCrabDataContext : IPickCrabDataProvider,
                                         IPickCrabEventDispatcher,
                                         IPickCrabDataUpdater
    {
        /// <summary>
        /// Starts with an empty handler, so the event can be raised without a null check.
        /// </summary>
        public event Action<int> SymbolsBalanceUpdated = _ => {};

        private readonly IFeaturedDocksBadgeDataRepository _badgeDataRepository;
        
        /// <summary>
        /// Stays null until a game id arrives; while it is null, balance changes skip the
        /// repository but still raise the event.
        /// </summary>
        private int? _gameId;

        private readonly ObservableObject<int> _symbolsBalance = new ObservableObject<int>(0, null);

        public PickCrabDataContext(IFeaturedDocksBadgeDataRepository badgeDataRepository)
        {
            _badgeDataRepository = badgeDataRepository;

            _symbolsBalance.ValueChanged += OnSymbolsBalanceChanged;
        }

        public int SymbolsBalance => _symbolsBalance.Value;

        public string ThemeName { get; private set; }

        public bool IsFullShuffleAnimationShown { get; set; }
        
        public void SetupContext(PickCrabBadgeDataModel badgeDataModel)
        {
            UpdateGameData(badgeDataModel.GameId, badgeDataModel.ThemeName);
            // Game data is set first so that the balance-change handler already has the id when it
            // writes the counter.
            UpdateSymbolsBalance(badgeDataModel.EventSymbolsBalance);
        }

        public void UpdateData(PickCrabGameDataModel gameDataModel)
        {
            _gameId = gameDataModel.GameId;
            ThemeName = gameDataModel.ThemeName;
        }

        public void UpdateSymbolsBalance(int balance)
        {
            _symbolsBalance.Value = balance;
        }

        public void GiveSymbols(RewardModel reward)
        {
            // A reward without pick-crab options keeps the previous game id.
            _gameId = reward.Options?.PickCrab?.Id ?? _gameId;

            // Points take precedence over Amount. For example, with a balance of 10, Points of 5
            // give 15; with no Points, an Amount of 3 gives 13.
            var symbolsAmount = reward.Options?.PickCrab?.Points ?? (int)reward.Amount;
            UpdateSymbolsBalance(SymbolsBalance + symbolsAmount);
        }

        private void UpdateGameData(int gameId, string themeName)
        {
            _gameId = gameId;
            ThemeName = themeName;
        }

        private void OnSymbolsBalanceChanged(int balance)
        {
            if (_gameId != null)
            {
                _badgeDataRepository.UpdateCounter(ItemType.PickCrab, _gameId.Value, balance);
            }

            SymbolsBalanceUpdated(balance);
        }

    }
}
