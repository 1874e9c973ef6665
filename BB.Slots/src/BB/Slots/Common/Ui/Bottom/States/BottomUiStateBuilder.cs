/*
 * Builds a BottomUiState by recording up to three modifiers and applying them in a fixed order
 * when Build runs. ReadyToSpin, Spinning, ReadyToStop and Stopped each set the reels modifier, and
 * the latest call replaces any earlier one. FromSlotState captures autospin, gifted and bonus spin
 * flags into the spin modifier, and WithCustomModifier sets a final adjustment. Build applies
 * reels, then slot state, then custom, so later steps override earlier ones on the same in-place
 * state object.
 */
using System;

namespace BB.Slots.Common.Ui.Bottom.States
{
    public class BottomUiStateBuilder
    {
        /// <summary>
        /// Either the caller's initial state or a new one; Build mutates and returns this same
        /// instance, so a passed-in state is changed too.
        /// </summary>
        private readonly BottomUiState _state;

        /// <summary>
        /// Each modifier starts as a no-op so Build works even when its setting method was never
        /// called.
        /// </summary>
        private Action<BottomUiState> _spinStateModifier = s => { };
        private Action<BottomUiState> _reelsStateModifier = s => { };
        private Action<BottomUiState> _customModifier = s => { };

        public BottomUiStateBuilder(BottomUiState initState = null)
        {
            _state = initState ?? new BottomUiState();
        }
        
        public BottomUiStateBuilder FromSlotState(
            Flow.ISlotStateProvider slotStateProvider)
        {
            // Provider values are read once here, not at Build time, so the result reflects the
            // provider as it was when this method ran.
            var areAutoSpinsActive = slotStateProvider.IsAutospins;


            var showGiftedSpins = slotStateProvider.GiftedSpins.IsActive;
            var isLastGiftedSpin = slotStateProvider.GiftedSpins.IsLastSpin;

            var showBonusSpins = slotStateProvider.BonusSpins.IsActive;

            _spinStateModifier = state =>
            {
                state.BottomPanelState.ShowBonusSpins = showBonusSpins;

                state.AutoSpinButtonState.InternalState = areAutoSpinsActive
                    ? SpinStopButtonInternalState.Stop
                    : SpinStopButtonInternalState.Spin;

                // The spin button hides the gifted counter on the last gifted spin while the tier
                // button and total bet keep it; active and last gives false here but true on the
                // next two lines.
                state.SpinStopButtonState.ShowGiftedSpins = showGiftedSpins && !isLastGiftedSpin;
                state.BetTierButtonState.ShowGiftedSpins = showGiftedSpins;
                state.TotalBetPresenterState.ShowGiftedSpins = showGiftedSpins;

                // This only forces the bet buttons disabled and never re-enables them, so with
                // neither flag set the reels modifier's values stand.
                if (areAutoSpinsActive || showBonusSpins)
                {
                    state.BetIncreaseButtonState.IsDisabled = true;
                    state.BetDecreaseButtonState.IsDisabled = true;
                    state.MaxBetButtonState.IsDisabled = true;
                }
            };

            return this;
        }

        /// <summary>
        /// With showBetTierPanel true the tier panel opens and the auto-spin and paytable buttons
        /// are disabled; with false they are enabled and the panel is hidden.
        /// </summary>
        public BottomUiStateBuilder ReadyToSpin(bool showBetTierPanel)
        {
            _reelsStateModifier = state =>
            {
                state.SpinStopButtonState.InternalState = SpinStopButtonInternalState.Spin;
                state.SpinStopButtonState.IsDisabled = false;
                state.BetTierButtonState.IsDisabled = false;
                state.AutoSpinButtonState.IsDisabled = showBetTierPanel;
                state.PaytableButtonState.IsDisabled = showBetTierPanel;
                state.BetTierPanelState.IsVisible = showBetTierPanel;

                state.MaxBetButtonState.IsDisabled = false;
                state.BetIncreaseButtonState.IsDisabled = false;
                state.BetDecreaseButtonState.IsDisabled = false;
            };

            return this;
        }

        /// <summary>
        /// Everything but the paytable button is disabled while the reels spin, and the spin button
        /// shows its stop mode without being pressable. Of the four phases, only this one sets
        /// InfoPanelState visible.
        /// </summary>
        public BottomUiStateBuilder Spinning()
        {
            _reelsStateModifier = state =>
            {
                state.SpinStopButtonState.InternalState = SpinStopButtonInternalState.Stop;
                state.SpinStopButtonState.IsDisabled = true;
                state.AutoSpinButtonState.IsDisabled = true;
                state.PaytableButtonState.IsDisabled = false;
                state.BetTierButtonState.IsDisabled = true;
                state.BetTierPanelState.IsVisible = false;

                state.MaxBetButtonState.IsDisabled = true;
                state.MaxBetTooltipState.IsVisible = false;
                state.BetIncreaseButtonState.IsDisabled = true;
                state.BetDecreaseButtonState.IsDisabled = true;
                state.InfoPanelState.IsVisible = true;
            };

            return this;
        }

        /// <summary>
        /// Same as Spinning except that the stop and auto-spin buttons are enabled and
        /// InfoPanelState is left as it was.
        /// </summary>
        public BottomUiStateBuilder ReadyToStop()
        {
            _reelsStateModifier = state =>
            {
                state.SpinStopButtonState.InternalState = SpinStopButtonInternalState.Stop;
                state.SpinStopButtonState.IsDisabled = false;
                state.AutoSpinButtonState.IsDisabled = false;
                state.PaytableButtonState.IsDisabled = false;
                state.BetTierButtonState.IsDisabled = true;
                state.BetTierPanelState.IsVisible = false;

                state.MaxBetButtonState.IsDisabled = true;
                state.MaxBetTooltipState.IsVisible = false;
                state.BetIncreaseButtonState.IsDisabled = true;
                state.BetDecreaseButtonState.IsDisabled = true;
            };

            return this;
        }

        /// <summary>
        /// Same settings as Spinning except that InfoPanelState is not touched.
        /// </summary>
        public BottomUiStateBuilder Stopped()
        {
            _reelsStateModifier = state =>
            {
                state.SpinStopButtonState.InternalState = SpinStopButtonInternalState.Stop;
                state.SpinStopButtonState.IsDisabled = true;
                state.AutoSpinButtonState.IsDisabled = true;
                state.PaytableButtonState.IsDisabled = false;
                state.BetTierButtonState.IsDisabled = true;
                state.BetTierPanelState.IsVisible = false;

                state.MaxBetButtonState.IsDisabled = true;
                state.MaxBetTooltipState.IsVisible = false;
                state.BetIncreaseButtonState.IsDisabled = true;
                state.BetDecreaseButtonState.IsDisabled = true;
            };

            return this;
        }

        /// <summary>
        /// Replaces any earlier custom modifier instead of chaining it; the modifier must not be
        /// null because Build invokes it directly.
        /// </summary>
        public BottomUiStateBuilder WithCustomModifier(Action<BottomUiState> modifier)
        {
            _customModifier = modifier;

            return this;
        }

        /// <summary>
        /// For example, ReadyToSpin enables the bet buttons, FromSlotState with autospins active
        /// then disables them, and a custom modifier may still change either.
        /// </summary>
        public BottomUiState Build()
        {
            _reelsStateModifier(_state);
            _spinStateModifier(_state);
            _customModifier(_state);

            return _state;
        }
    }
}
