/*
 * Handles entering and leaving regular spins. On entry it clears pending data, activates and runs
 * the apparatus for the active bet, and refreshes the bottom and top UI with bonus-spin display
 * hidden; on exit it deactivates that apparatus. _apparatus keeps the activated apparatus for the
 * UI calls. _isFirstEnter makes the first entry also seed the bottom UI from the slot state and
 * await the play-mode switcher's first-enter handling.
 */
using System;
using System.Threading.Tasks;
using BB.Slots.Common.Data;
using BB.Slots.Common.Data.Betting;
using BB.Slots.Common.Flow.Modules.Spin.Events;
using BB.Slots.Common.Flow.StateMachine.States;
using BB.Slots.Common.Reels;
using BB.Slots.Common.Ui.Bottom;
using BB.Slots.Common.Ui.Bottom.States;
using BB.Slots.Common.Ui.Top;
using BB.Slots.Common.Views.Wrappers;
using Core.Utils;

namespace BB.Slots.Common.Flow.Modules.Spin.States
{
    internal class RegularSpinsState : SlotState<IStartRegularSpinsEvent, IStopRegularSpinsEvent>
    {
        private readonly IApparatusManager _apparatusManager;
        private readonly ISlotDataModelsHolder _dataModelsHolder;
        private readonly ITopUiManager _topUiManager;
        private readonly IBottomUiManager _bottomUiManager;
        private readonly IBettingManager _bettingManager;
        private readonly ISlotStateProvider _slotStateProvider;
        private readonly IPlayModeSwitcher _playModeSwitcher;
        private readonly ISlotDynamicNodeEventDispatcher _dynamicNodeDispatcher;

        /// <summary>
        /// Starts true and is cleared only after the first entry's play-mode handling has been
        /// awaited, so an exception there leaves it set for the next entry.
        /// </summary>
        private bool _isFirstEnter;
        private IApparatus _apparatus;

        public RegularSpinsState(
            IApparatusManager apparatusManager,
            ISlotDataModelsHolder dataModelsHolder,
            ITopUiManager topUiManager,
            IBottomUiManager bottomUiManager,
            IBettingManager bettingManager,
            ISlotStateProvider slotStateProvider,
            IPlayModeSwitcher playModeSwitcher,
            ISlotDynamicNodeEventDispatcher dynamicNodeDispatcher)
        {
            _isFirstEnter = true;
            _apparatusManager = apparatusManager;
            _dataModelsHolder = dataModelsHolder;
            _topUiManager = topUiManager;
            _bottomUiManager = bottomUiManager;
            _bettingManager = bettingManager;
            _slotStateProvider = slotStateProvider;
            _playModeSwitcher = playModeSwitcher;
            _dynamicNodeDispatcher = dynamicNodeDispatcher;
        }

        protected override async Task OnEnteredAsync(IStartRegularSpinsEvent enterEvent)
        {
            _dataModelsHolder.ResetPendingState();

            // A positive bet apparatus id wins; otherwise the first apparatus marked initially
            // active is used. For example, ActiveBet.ApparatusId 0 falls back to that apparatus.
            int apparatusId = _bettingManager.ActiveBet.ApparatusId > 0 ? _bettingManager.ActiveBet.ApparatusId :
                Array.Find(_dataModelsHolder.MachineDataModel.Apparati, a => a.Info.IsInitiallyActive).Info.ApparatusId;
            _apparatus = _apparatusManager.ActivateApparatus(apparatusId, false);
            _apparatusManager.RunActiveApparatus();

            // Starts from a copy of the apparatus's current bottom UI state, so only the fields
            // set below change. On first entry, it is also filled from the slot state and marked
            // ready to spin unless gifted spins are active.
            BottomUiStateBuilder buBuilder = new BottomUiStateBuilder(_bottomUiManager.CopyActualBottomUiState(_apparatus));
            if (_isFirstEnter)
            {
                buBuilder.FromSlotState(_slotStateProvider).ReadyToSpin(!_slotStateProvider.GiftedSpins.IsActive);
            }

            BottomUiState bottomUiState = buBuilder.Build();
            // A nonzero bonus total win carried by the entering event switches the info panel to
            // show the total win.
            if (enterEvent.BonusTotalWin != 0)
            {
                bottomUiState.InfoPanelState.InternalState = InfoPanelInternalState.TotalWin;
            }

            bottomUiState.BottomPanelState.ShowBonusSpins = false;
            _bottomUiManager.UpdateBottomUiState(_apparatus, bottomUiState);

            var topUiState = _topUiManager.CopyActualTopUiState(_apparatus);
            topUiState.TopPanelState.ShowBonusSpins = false;
            _topUiManager.UpdateTopUiState(_apparatus, topUiState);

            if (_isFirstEnter)
            {
                await _playModeSwitcher.HandleFirstEnterAsync();
            }

            _isFirstEnter = false;
            
            // Runs last, after the UI updates and first-enter handling, reporting the state id
            // with the regular spins key.
            _dynamicNodeDispatcher.UpdateState(OnEnterSlotStateId, "regular_spins");
        }

        protected override Task OnExitAsync(IStopRegularSpinsEvent exitEvent)
        {
            _apparatusManager.DeactivateCurrentApparatus(false);
            return TaskUtils.CompletedTask;
        }
    }
}
