using System.Linq;
using System.Threading.Tasks;
using BB.MonosyneExt.Utils;
using BB.Slots.Common.Data;
using BB.Slots.Common.Data.Betting;
using BB.Slots.Common.Flow.Modules.BigWinPopup.Events;
using BB.Slots.Common.Flow.Modules.BigWinWheels.Events;
using BB.Slots.Common.Flow.Modules.BigWinWheels.States;
using BB.Slots.Common.Flow.Modules.BonusSpin.Data;
using BB.Slots.Common.Flow.Modules.BonusSpin.Events;
using BB.Slots.Common.Flow.Modules.BonusSpin.Services;
using BB.Slots.Common.Flow.Modules.BonusSpin.States;
using BB.Slots.Common.Flow.Modules.Common.Data;
using BB.Slots.Common.Flow.Modules.Common.States;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.Common.Services;
using BB.Slots.Common.Flow.Modules.PickGame.Events;
using BB.Slots.Common.Flow.Modules.Spin.States;
using BB.Slots.Common.Flow.StateMachine;
using BB.Slots.Common.Flow.StateMachine.States;
using BB.Slots.Common.Reels;
using BB.Slots.Common.Reels.Units;
using BB.Slots.Common.Ui.Bottom;
using BB.Slots.Common.Ui.Bottom.States;
using BB.Slots.Common.Ui.Top;
using BB.Slots.Common.Ui.Top.States;
using BB.Slots.Common.Views;
using BB.Slots.Common.Views.Wrappers;

namespace BB.Slots.Common.Flow.Modules.BonusSpin.States
{
    /// <summary>
    /// State the slot machine is in while bonus free spins run. It is entered on an
    /// IStartBonusSpinsEvent and left on an IStopBonusSpinsEvent.
    /// </summary>
    internal class BonusSpinsState : SlotState<IStartBonusSpinsEvent, IStopBonusSpinsEvent>
    {
        private readonly ITopUiManager _topUiManager;
        private readonly IBottomUiManager _bottomUiManager;
        private readonly IBettingManager _bettingManager;
        private readonly IApparatusManager _apparatusManager;
        private readonly ISlotStateProvider _slotStateProvider;
        private readonly ISlotDataModelsHolder _dataModelsHolder;
        private readonly IPersonalProgressiveDataProvider _dataProvider;
        private readonly ISlotScenesProvider _slotScenesProvider;
        private readonly IBonusPopupsFactory _bonusPopupsFactory;
        private readonly ISpinBetsFactory _spinBetsFactory;
        private readonly ISlotUserSession _slotUserSession;
        private readonly MachineEventsAggregator _machineEventsAggregator;
        private readonly IWinMeterAggregator _winMeterAggregator;
        private readonly ISlotDynamicNodeEventDispatcher _dynamicNodeDispatcher;

        public BonusSpinsState(
            ITopUiManager topUiManager,
            IBottomUiManager bottomUiManager,
            IBettingManager bettingManager,
            IApparatusManager apparatusManager,
            ISlotStateProvider slotStateProvider,
            ISlotDataModelsHolder dataModelsHolder,
            IPersonalProgressiveDataProvider dataProvider,
            ISlotScenesProvider slotScenesProvider,
            IBonusPopupsFactory bonusPopupsFactory,
            ISpinBetsFactory spinBetsFactory,
            ISlotUserSession slotUserSession,
            MachineEventsAggregator machineEventsAggregator,
            IWinMeterAggregator winMeterAggregator,
            ISlotDynamicNodeEventDispatcher dynamicNodeDispatcher)
        {
            _topUiManager = topUiManager;
            _bottomUiManager = bottomUiManager;
            _bettingManager = bettingManager;
            _apparatusManager = apparatusManager;
            _slotStateProvider = slotStateProvider;
            _dataModelsHolder = dataModelsHolder;
            _dataProvider = dataProvider;
            _slotScenesProvider = slotScenesProvider;
            _bonusPopupsFactory = bonusPopupsFactory;
            _spinBetsFactory = spinBetsFactory;
            _slotUserSession = slotUserSession;
            _machineEventsAggregator = machineEventsAggregator;
            _winMeterAggregator = winMeterAggregator;
            _dynamicNodeDispatcher = dynamicNodeDispatcher;
        }

        /// <summary>
        /// Runs the start popup if needed, seeds the spin counter, picks the bet the bonus plays
        /// at, then switches the scene and the panels and starts the apparatus.
        /// </summary>
        protected override async Task OnEnteredAsync(IStartBonusSpinsEvent enterEvent)
        {
            // A suspended start has not shown its start popup yet, so it is shown here. The
            // non-suspended path in StartBonusSpinsNode shows the popup before it sends the event.
            if (enterEvent.IsSuspended)
            {
                var personalProgLevel = _dataProvider.PersonalProgressLevel;
                await _bonusPopupsFactory.ShowBonusStartPopupAsync(new BonusStartPopupParams
                {
                    SpinsCount = enterEvent.BonusData.SpinsCount,
                    SpinsType = enterEvent.BonusData.BonusSpinType,
                    Multiplier = enterEvent.BonusData.BonusMultiplier,
                    ProgressiveLevel = personalProgLevel,
                    IsAdditional = false
                });
            }

            // If the state was cancelled while the popup was open, the counters, bet and scene
            // stay untouched.
            if (Token.IsCancellationRequested)
            {
                return;
            }
            
            // After a reconnect the win meter is empty, so it is refilled from the stored current
            // result, up to the result's end value, before the panels are built.
            if (enterEvent.IsRestore)
            {
                var winIndicatorData = Utils.GetWinIndicatorData(_dataModelsHolder.CurrentResult);
                _winMeterAggregator.SetWin(new WinIndicatorData(0, winIndicatorData.AnimateTo, winIndicatorData.AnimateGoal));
            }
            
            _slotStateProvider.TrySetSpinStartSource(SpinStartSource.Response);
            // Spins are added to whatever the counter already holds, so the same event must not
            // reach this state twice.
            _slotStateProvider.BonusSpins.AddSpins(enterEvent.BonusData.SpinsCount);
            _slotStateProvider.BonusSpins.SetBonusType(enterEvent.BonusData.BonusSpinType);

            var slotModel = _dataModelsHolder.SlotDataModel;
            // Bets are regenerated for the current city level and line count. Matching below is by
            // TotalBet or Index against this list.
            var spinBets = _spinBetsFactory.GenerateBets(_slotUserSession.CityProgress.Level, _bettingManager.LinesCount);
            var overrideBet = _bettingManager.ActiveBet;
            // On restore the bet comes from the saved player state, checked in this order: gifted
            // spin bet, recovery total bet, then previous bet tier. If none applies, the active
            // bet is kept.
            if (enterEvent.IsRestore)
            {
                SpinBet previousBet = null;
                
                if (slotModel.PlayerState.IsGiftedSpinUsed)
                {
                    overrideBet = _spinBetsFactory.GenerateOverriddenBet(slotModel.PlayerState.GiftedSpinBet, BetOverrideSource.GiftSpins);
                }
                else if (slotModel.PlayerState.HasRecoveryTotalBet)
                {
                    // An exact TotalBet match reuses a generated bet, which keeps its index and
                    // interval.
                    previousBet = spinBets.FirstOrDefault(t => t.TotalBet == slotModel.PlayerState.RecoveryTotalBet);
                    if (previousBet == null)
                    {
                        // With no match, a per-line value is derived from the recovery total. For
                        // example, a total of 5000 over 50 lines, or a fixed base of 50, gives
                        // 100. A zero divisor would throw here.
                        var initialBet = spinBets.First();
                        var lineLenght = initialBet.IsFixed ? initialBet.BaseFixedValue : _bettingManager.LinesCount;
                        var betValue = slotModel.PlayerState.RecoveryTotalBet / lineLenght;
                        previousBet = _spinBetsFactory.GenerateOverriddenBet(betValue, BetOverrideSource.BonusSpins);
                        // The derived bet takes the saved tier as its index, so it lines up with
                        // the tier list.
                        previousBet.Index = slotModel.PlayerState.PreviousBetTier;
                        if (slotModel.PlayerState.RecoveryBetInterval != null)
                        {
                            _spinBetsFactory.ConfigureBetByInterval(previousBet, slotModel.PlayerState.RecoveryBetInterval);
                        }

                        // The interval id is copied from the betting manager's bet with the same
                        // index. It falls back to 0 when no bet has that index.
                        previousBet.IntervalId = _bettingManager.AllBets.FirstOrDefault(b => b.Index == previousBet.Index)?.IntervalId ?? 0;
                    }
                }
                else if (slotModel.PlayerState.HasPreviousBetTier)
                {
                    previousBet = spinBets.FirstOrDefault(t => t.Index == slotModel.PlayerState.PreviousBetTier);
                }

                if (previousBet != null)
                {
                    // Gifted-spin bets keep the GiftSpins source. Only bets recovered from the
                    // bonus path are tagged BonusSpins here.
                    previousBet.OverrideSource = BetOverrideSource.BonusSpins;
                    overrideBet = previousBet;
                }
            }
            else
            {
                // First throws if the regenerated list has no bet with the active index.
                overrideBet = spinBets.First(b => b.Index == _bettingManager.ActiveBet.Index);
                // When gifted spins are running, the bonus keeps the GiftSpins source, so removing
                // the override later restores the right bet.
                overrideBet.OverrideSource = _slotStateProvider.GiftedSpins.IsActive
                    ? BetOverrideSource.GiftSpins
                    : BetOverrideSource.BonusSpins;
            }

            // The bonus consumes the last gifted spin. Its override is dropped first so that
            // OverrideBet below starts from a clean bet.
            if (_slotStateProvider.GiftedSpins.IsLastSpin)
            {
                _slotStateProvider.GiftedSpins.EndSpin();
                if (_bettingManager.ActiveBet.IsOverridden)
                {
                    _bettingManager.RemoveBetOverride();
                }
            }

            _bettingManager.OverrideBet(overrideBet);
            _machineEventsAggregator.BonusSpinsStarted.Raise();
            // This reads ActiveBet after OverrideBet, so jackpot eligibility reflects the bonus
            // bet.
            _slotScenesProvider.BackgroundScene.SwitchToBonusSpins(_bettingManager.ActiveBet.ProgressiveJackpotEligibility, enterEvent.BonusData.BonusSpinType);

            var apparatus = _apparatusManager.ActivateApparatus(enterEvent.BonusData.ApparatusId, false);
            apparatus.GetSceneUnit().UnDimReels();
            apparatus.BackGroup.SetMultipler(enterEvent.BonusData.BonusMultiplier);

            var topUi = _topUiManager.CopyActualTopUiState(apparatus);
            topUi.TopPanelState.ShowBonusSpins = true;
            _topUiManager.UpdateTopUiState(apparatus, topUi);

            var bottomUi = _bottomUiManager.CopyActualBottomUiState(apparatus);
            bottomUi.BottomPanelState.ShowBonusSpins = true;
            // The info panel shows the spin-start state only when no win is pending on the meter.
            // Otherwise the restored win stays visible.
            if (_winMeterAggregator.Current.AnimateTo <= 0f)
                bottomUi.InfoPanelState.InternalState = InfoPanelInternalState.SpinStart;

            _bottomUiManager.UpdateBottomUiState(apparatus, bottomUi);
            // Winnings are restored and the reels run only when not cancelled. The UI state above
            // is applied either way.
            if (!Token.IsCancellationRequested)
            {
                _machineEventsAggregator.BonusWinningsRestored.Raise(enterEvent.BonusData.BonusWinnings);
                _apparatusManager.RunActiveApparatus();
            }

            _dynamicNodeDispatcher.UpdateState(OnEnterSlotStateId, "bonus_spins");
        }

        /// <summary>
        /// Tears down the bonus: deactivates the apparatus, drops the bet override, shows the end
        /// popup, then returns to regular spins.
        /// </summary>
        protected override async Task OnExitAsync(IStopBonusSpinsEvent exitEvent)
        {
            if (Token.IsCancellationRequested)
            {
                return;
            }

            // The override is removed before the end popup, so the popup and later code see the
            // player's regular bet.
            _apparatusManager.DeactivateCurrentApparatus(true);
            _slotStateProvider.TrySetSpinStartSource(SpinStartSource.Manual);
            if (_bettingManager.ActiveBet.IsOverridden)
            {
                _bettingManager.RemoveBetOverride();
            }

            // Exits into a big win, big win wheels, or a pick game whose goal is reached are
            // flagged, because those flows follow the end popup.
            var isSkipSharingForTier = exitEvent is StartBigWinWheelsEvent
                                       || exitEvent is StartBigWinEvent
                                       || (exitEvent is StartPickGameEvent && _winMeterAggregator.Current.IsGoalAchieved);
            await _bonusPopupsFactory.ShowBonusEndPopupAsync(exitEvent.BonusTotalWin, isSkipSharingForTier);
            if (!Token.IsCancellationRequested)
            {
                // The start source becomes Auto again if autospins were on during the bonus.
                _slotStateProvider.TrySetSpinStartSource(
                    _slotStateProvider.IsAutospins ? SpinStartSource.Auto : SpinStartSource.Manual);
                _slotScenesProvider.BackgroundScene.SwitchToRegularSpins(_bettingManager.ActiveBet.ProgressiveJackpotEligibility);
                _machineEventsAggregator.BonusSpinsEnded.Raise();
            }
        }
    }
}
