/*
 * Keeps the list of bets the slot machine offers and which one is selected. UpdateBets rebuilds
 * that list from the factory and then selects the remembered index again. Bets pushed by
 * OverrideBet sit on a stack that shadows the selected bet, so ActiveBet, BetChanged and the spin
 * request all see the newest override until it is popped. A change of the visible bet raises
 * BetChanged and sends the bet's splash id to the dynamic node dispatcher. UpdateBets has to run
 * before the bet lists, SetActiveBet or GetInitialBetIndex are used, because the bet arrays are
 * null until it fills them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Slots.Common.Networking.Models;
using BB.Slots.Common.Views.Wrappers;
using BB.Utils;

namespace BB.Slots.Common.Data.Betting
{
    internal class BettingManager : IBettingManager
    {
        /// <summary>
        /// State key under which FireBetChanged publishes the visible bet's splash id.
        /// </summary>
        private const string ChangeSplashId = "use_splash_id_state";

        private readonly ISlotUserSession _slotSession;
        private readonly ISlotDataModelsHolder _modelsHolder;
        private readonly ISpinBetsFactory _spinBetsFactory;
        /// <summary>
        /// Overrides are last-in-first-out, and ActiveBet shows only the top one.
        /// </summary>
        private readonly Stack<SpinBet> _overriddenBets;
        
        private readonly ISlotDynamicNodeEventDispatcher _dynamicNodeDispatcher;

        /// <summary>
        /// Starts at FirstBetIndex and is applied again by UpdateBets, so the selection is kept
        /// when the bet list is regenerated.
        /// </summary>
        private int _activeBetIndex;
        private SpinBet[] _allBets;
        private SpinBet[] _unlockedBets;
        private SpinBet _activeBet;
        public SpinBet ActiveBet
        {
            get => _overriddenBets.Any() ? _overriddenBets.Peek() : _activeBet;
            // Stores the selected bet even while an override is active but raises no event then,
            // because listeners see the override; RemoveBetOverride announces the bet once the
            // stack is empty.
            private set
            {
                if (_activeBet != value)
                {
                    _activeBet = value;
                    if (!_overriddenBets.Any())
                    {
                        FireBetChanged(_activeBet);
                    }
                }
            }
        }

        public int LinesCount => _modelsHolder.MachineDataModel.Info.PaylineCount;
        /// <summary>
        /// The fallback bet that SetActiveBet uses when the requested bet is locked or the player
        /// cannot afford it.
        /// </summary>
        public int FirstBetIndex => 1;
        public int LastBetIndex { get; private set; }

        /// <summary>
        /// Compares total bets, not per-line Values, so fixed-bet and line-based machines are
        /// ranked the same way.
        /// </summary>
        public int MinimalTotalBet => AllBets.Min(b => b.TotalBet);
        public bool PlaysOnMinimalBet => ActiveBet.TotalBet == MinimalTotalBet;

        public IEnumerable<SpinBet> AllBets => _allBets;
        public IEnumerable<SpinBet> UnlockedBets => _unlockedBets;

        public event Action<IEnumerable<SpinBet>> BetListChanged = _ => {};
        public event Action<SpinBet> BetChanged = _ => {};

        public BettingManager(ISlotUserSession slotSession, 
            ISlotDataModelsHolder modelsHolder, 
            ISpinBetsFactory spinBetsFactory, 
            ISlotDynamicNodeEventDispatcher dynamicNodeDispatcher)
        {
            _slotSession = slotSession;
            _modelsHolder = modelsHolder;
            _spinBetsFactory = spinBetsFactory;
            _dynamicNodeDispatcher = dynamicNodeDispatcher;
            _activeBetIndex = FirstBetIndex;
            _overriddenBets = new Stack<SpinBet>();
        }

        private void FireBetChanged(SpinBet bet)
        {
            BetChanged(bet);
            _dynamicNodeDispatcher.UpdateState(ChangeSplashId, bet.SplashId);
        }

        public void OverrideBet(SpinBet bet)
        {
            _overriddenBets.Push(bet);
            FireBetChanged(ActiveBet);
        }

        /// <summary>
        /// Must follow a matching OverrideBet, because popping an empty Stack throws
        /// InvalidOperationException. The bet announced is the next override down, or the selected
        /// bet when no overrides remain.
        /// </summary>
        public void RemoveBetOverride()
        {
            _overriddenBets.Pop();
            FireBetChanged(ActiveBet);
        }

        /// <summary>
        /// With a default minimum bet, the result is the unlocked bet of exactly that Value, else
        /// the highest-Value unlocked bet, else the previous or default tier from player state.
        /// Without one, it is a bet whose TotalBet equals a positive recovery total, locked or not,
        /// else the highest-Value unlocked bet the balance covers, else the lowest-Value bet.
        /// Example: balance 1000, 25 lines and Values 10, 20, 50 give totals 250, 500, 1250, so the
        /// Value-20 bet is chosen.
        /// </summary>
        public int GetInitialBetIndex()
        {
            int initialBetIndex;
            if (_modelsHolder.SlotDataModel.PlayerState.HasDefaultMinBet)
            {
                var initialBetValue = _modelsHolder.SlotDataModel.PlayerState.DefaultMinBet;
                
                var betWithDefaultValue = AllBets.FirstOrDefault(t => t.Value == initialBetValue && t.IsUnlocked);
                if (betWithDefaultValue == null)
                {
                    var topUnlockedBet = AllBets.OrderByDescending(t => t.Value).FirstOrDefault(t => t.IsUnlocked);
                    if (topUnlockedBet != null)
                    {
                        initialBetIndex = topUnlockedBet.Index;
                    }
                    else
                    {
                        // Reached only when no bet is unlocked; the tier number is returned as an
                        // index without being matched against AllBets.
                        initialBetIndex = _modelsHolder.SlotDataModel.PlayerState.HasPreviousBetTier
                            ? _modelsHolder.SlotDataModel.PlayerState.PreviousBetTier
                            : _modelsHolder.SlotDataModel.PlayerState.DefaultTier;
                    }
                }
                else
                {
                    initialBetIndex = betWithDefaultValue.Index;
                }
            }
            else
            {
                if (_modelsHolder.SlotDataModel.PlayerState.RecoveryTotalBet > 0)
                {
                    var recoveryBet = AllBets.FirstOrDefault(b =>
                        b.TotalBet == _modelsHolder.SlotDataModel.PlayerState.RecoveryTotalBet);
                    if (recoveryBet != null)
                    {
                        return recoveryBet.Index;
                    }
                }

                var allBets = AllBets.OrderBy(t => t.Value).ToArray();
                initialBetIndex = allBets.LastOrDefault(b => b.TotalBet <= _slotSession.Balance && b.IsUnlocked)?.Index ?? allBets.First().Index;
            }

            return initialBetIndex;
        }

        /// <summary>
        /// First throws if no bet has this index. A locked bet, or one the player cannot afford
        /// when checkBalance is true, falls back to FirstBetIndex with the balance check off, so a
        /// player who cannot afford any bet still gets the first one.
        /// </summary>
        public void SetActiveBet(int index, bool checkBalance = true)
        {
            var bet = _allBets.First(t => t.Index == index);
            if (bet.IsUnlocked)
            {
                if (!checkBalance || IsBetAffordable(bet))
                {
                    _activeBetIndex = index;
                    ActiveBet = bet;
                    return;
                }
            }
            SetActiveBet(FirstBetIndex, false);
        }

        /// <summary>
        /// Selects the unlocked bet with the largest TotalBet without checking the balance, and
        /// returns false when MaxBy yields null.
        /// </summary>
        public bool TrySetMaximalBet()
        {
            var maxBet = _unlockedBets.MaxBy(b => b.TotalBet);
            if (maxBet != null)
            {
                SetActiveBet(maxBet.Index, false);
                return true;
            }
            return false;
        }
        
        /// <summary>
        /// Regenerates the bets for the current city level, then applies the remembered index again
        /// with a balance check, so a bet that became locked or unaffordable drops to
        /// FirstBetIndex. BetListChanged fires before the selection, so its listeners still see the
        /// old ActiveBet.
        /// </summary>
        public void UpdateBets()
        {
            _allBets = _spinBetsFactory.GenerateBets(_slotSession.CityProgress.Level, LinesCount);
            _unlockedBets = _allBets.Where(b => b.IsUnlocked).ToArray();
            LastBetIndex = _unlockedBets.Max(b => b.Index);
            BetListChanged(_allBets);
            SetActiveBet(_activeBetIndex);
        }

        /// <summary>
        /// Reads ActiveBet, so the tier, value and interval sent are those of the top override when
        /// one is active.
        /// </summary>
        public void AppendBetInfo(SpinRequest request)
        {
            request.Lines = LinesCount;
            request.Tier = ActiveBet.Index;
            request.Bet = ActiveBet.Value;
            request.BetIntervalId = ActiveBet.IntervalId;
        }

        private bool IsBetAffordable(SpinBet bet)
        {
            return bet.TotalBet <= _slotSession.Balance;
        }
    }
}
