/*
 * Keeps the client-side state of the hidden objects game: game and theme ids, hint and symbol
 * balances, the price of the active level and whether the player can afford it. Balances live in
 * observable objects whose change handlers turn each change into (previous, new) events and push
 * symbol counts and level availability to the featured-dock badge repository under the current
 * GameId. Server meta events reach it through Process, which converts them and calls UpdateData.
 * Rewards arrive through GiveSymbols and GiveHints, while round and final reward data are only
 * relayed to subscribers.
 */
using System;
using System.Collections.Generic;

using BB.Features.Communication.Authentication.Dto;
using BB.Features.Communication.User.Dto;
using BB.Features.FeaturedDocks;
using BB.Features.FeaturedDocks.Models;
using BB.Features.HiddenObjects.Common.Communication;
using BB.Features.HiddenObjects.Common.Models;
using BB.Features.Models.Rewards;
using BB.Features.SaveUpGame.Common;
using BB.Utils;

namespace BB.Features.HiddenObjects.Common
{
  internal class HiddenObjectsDataContext : IHiddenObjectsDataProvider, IHiddenObjectsDataUpdater, ISaveUpCheckUpdateProcessor, IHiddenObjectsEventDispatcher
  {
    private readonly ObservableObject<int> _hintsBalanceObservable = new ObservableObject<int>(0);
    private readonly ObservableObject<int> _symbolsBalanceObservable = new ObservableObject<int>(0);

    private readonly ObservableObject<bool> _levelAvailabilityObservable = new ObservableObject<bool>(false);

    private readonly IFeaturedDocksBadgeDataRepository _badgeDataRepository;
    private readonly IHiddenObjectsConverter _hiddenObjectsConverter;

    public HiddenObjectsDataContext(IFeaturedDocksBadgeDataRepository badgeDataRepository, IHiddenObjectsConverter hiddenObjectsConverter)
    {
      _badgeDataRepository = badgeDataRepository;
      _hiddenObjectsConverter = hiddenObjectsConverter;

      _symbolsBalanceObservable.ValueChanged += OnSymbolsBalanceChanged;
      // Hints have no side effect of their own, so this lambda only re-raises the change as
      // HintsBalanceUpdated, pairing PreviousValue with the new value.
      _hintsBalanceObservable.ValueChanged += (value) => { HintsBalanceUpdated(_hintsBalanceObservable.PreviousValue, value); };
      _levelAvailabilityObservable.ValueChanged += OnLevelAvailabilityChanged;
    }

    public int GameId { get; private set; }

    public int ThemeId { get; private set; }

    public int HintsBalance => _hintsBalanceObservable.Value;

    public int SymbolsBalance => _symbolsBalanceObservable.Value;

    public bool IsLevelAvailable => _levelAvailabilityObservable.Value;

    /// <summary>
    /// Subscribers attach straight to the observable, so they receive the bare bool and run
    /// alongside OnLevelAvailabilityChanged.
    /// </summary>
    public event Action<bool> LevelAvailabilityUpdated
    {
      add => _levelAvailabilityObservable.ValueChanged += value;
      remove => _levelAvailabilityObservable.ValueChanged -= value;
    }

    public int ActiveLevelPrice { get; private set; }

    /// <summary>
    /// Each event starts with a no-op handler, so it can be raised without a null check.
    /// </summary>
    public event Action<int, int> HintsBalanceUpdated = (a, b) => { };

    public event Action<int, int> SymbolsBalanceUpdated = (a, b) => { };

    public event Action<int, int, IReadOnlyList<RewardModel>> RoundDataUpdated = (a, b, c) => { };

    public event Action<IReadOnlyList<RewardModel>> FinalRewardsUpdated = (a) => { };

    public void AddHints(int value)
    {
      _hintsBalanceObservable.Value += value;
    }

    public void AddSymbols(int value)
    {
      // Symbols go through UpdateSymbolsBalanceInternal so level availability is recomputed; hints
      // do not affect availability, which is why AddHints writes the observable directly.
      UpdateSymbolsBalanceInternal(SymbolsBalance + value);
    }

    public void UpdateRoundData(int activeLevel, int lastLevel, IReadOnlyList<RewardModel> activeRewards)
    {
      RoundDataUpdated(activeLevel, lastLevel, activeRewards);
    }

    public void UpdateFinalRewards(IReadOnlyList<RewardModel> activeRewards)
    {
      FinalRewardsUpdated(activeRewards);
    }

    public void UpdateData(GameDataModel gameData)
    {
      // GameId is set first so the badge repository updates fired by the balance changes below are
      // filed under the new game.
      GameId = gameData.GameId;
      ThemeId = gameData.ThemeId;

      _hintsBalanceObservable.Value = gameData.HintsBalance;
      ActiveLevelPrice = gameData.ActiveLevelPrice;

      // ActiveLevelPrice is assigned before this call so availability is judged against the new
      // price, not the old one.
      UpdateSymbolsBalanceInternal(gameData.SymbolsBalance);
    }


    public void Process(MetaEventsDto metaEvents)
    {

      HiddenObjectsMetaEventDto meta = metaEvents.hiddenObjects;
      // Meta events without a hidden objects part leave the state unchanged.
      if (meta != null)
      {
        UpdateData(_hiddenObjectsConverter.ConvertToGameDataModel(meta));
      }
    }

    public void GiveSymbols(RewardModel reward)
    {
      // Points from the reward options win over Amount when both option levels are present; e.g.
      // Amount 5 with no options adds 5, while Points 12 adds 12 whatever Amount is.
      var symbols = reward.Options?.HiddenObjects?.Points ?? (int)reward.Amount;
      UpdateSymbolsBalanceInternal(SymbolsBalance + symbols);
    }

    public void GiveHints(RewardModel reward)
    {
      _hintsBalanceObservable.Value += (int)reward.Amount;
    }

    private void UpdateSymbolsBalanceInternal(int balance)
    {
      _symbolsBalanceObservable.Value = balance;
      // ActiveLevelPrice only changes in UpdateData, so availability is recomputed only here; e.g.
      // balance 30 against price 25 gives true, 20 gives false.
      _levelAvailabilityObservable.Value = SymbolsBalance >= ActiveLevelPrice;
    }

    private void OnSymbolsBalanceChanged(int balance)
    {
      _badgeDataRepository.UpdateCounter(ItemType.HiddenObjects, GameId, balance);
      SymbolsBalanceUpdated(_symbolsBalanceObservable.PreviousValue, balance);
    }

    private void OnLevelAvailabilityChanged(bool isLevelAvailable)
    {
      _badgeDataRepository.UpdateLevelAvailability(ItemType.HiddenObjects, GameId, isLevelAvailable);
    }
  }
}
