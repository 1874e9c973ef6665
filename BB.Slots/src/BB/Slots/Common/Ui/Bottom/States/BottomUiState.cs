/*
 * Holds one state object for each element of the bottom panel, and the constructor creates each of
 * them with default values. BottomUiStateBuilder changes these objects in place. The bet button
 * presenters keep the object they last applied and compare each new state to it with Equals.
 * Editing a state that has already been handed out therefore also changes what those presenters
 * compare against. Clone avoids this by giving a new object for every sub-state, while AllDisabled
 * keeps the constructor's objects and only flips their flags.
 */
namespace BB.Slots.Common.Ui.Bottom.States
{
    /// <summary>
    /// Full state of the bottom panel; each field is a separate object that one presenter reads.
    /// </summary>
    public class BottomUiState
    {
        /// <summary>
        /// Clone reads a property from every field without null checks, so setting any field to
        /// null makes Clone throw.
        /// </summary>
        public BottomPanelPresenterState BottomPanelState;

        public SpinStopButtonPresenterState SpinStopButtonState;
        public AutoSpinButtonPresenterState AutoSpinButtonState;
        public BetTierButtonPresenterState BetTierButtonState;
        public ButtonPresenterState PaytableButtonState;
        /// <summary>
        /// Shown only through the builder's ReadyToSpin(showBetTierPanel); every other reel phase
        /// hides it.
        /// </summary>
        public TooltipPresenterState BetTierPanelState;

        /// <summary>
        /// Holds only ShowGiftedSpins, which the slot step sets while gifted spins are active,
        /// including on the last one.
        /// </summary>
        public TotalBetPresenterState TotalBetPresenterState;

        public ButtonPresenterState MaxBetButtonState;
        public TooltipPresenterState MaxBetTooltipState;
        /// <summary>
        /// Increase and decrease have separate objects, so IsBetLimited can be set for one
        /// direction without affecting the other.
        /// </summary>
        public BetChangeButtonPresenterState BetIncreaseButtonState;
        public BetChangeButtonPresenterState BetDecreaseButtonState;

        /// <summary>
        /// The builder's Spinning step makes this visible, and Stopped leaves the visibility as it
        /// was.
        /// </summary>
        public InfoPanelState InfoPanelState;

        /// <summary>
        /// Defaults: every button enabled, in Spin state, with no gifted or bonus spins and no
        /// tooltips or info panel shown.
        /// </summary>
        public BottomUiState()
        {
            BottomPanelState = new BottomPanelPresenterState(showBonusSpins: false);
            // The spin and auto-spin buttons are distinct objects even though both start in Spin;
            // the slot step turns only auto-spin to Stop while auto-spins run.
            SpinStopButtonState = new SpinStopButtonPresenterState(isDisabled: false, showGiftedSpins: false,
                internalState: SpinStopButtonInternalState.Spin);
            AutoSpinButtonState = new AutoSpinButtonPresenterState(isDisabled: false,
                internalState: SpinStopButtonInternalState.Spin);
            BetTierButtonState = new BetTierButtonPresenterState(isDisabled: false, showGiftedSpins: false);
            PaytableButtonState = new ButtonPresenterState(isDisabled: false);
            BetTierPanelState = new TooltipPresenterState(isVisible: false);

            TotalBetPresenterState = new TotalBetPresenterState(showGiftedSpins: false);
            MaxBetButtonState = new ButtonPresenterState(isDisabled: false);
            MaxBetTooltipState = new TooltipPresenterState(isVisible: false);
            BetIncreaseButtonState = new BetChangeButtonPresenterState(isBetLimited: false, isDisabled: false);
            BetDecreaseButtonState = new BetChangeButtonPresenterState(isBetLimited: false, isDisabled: false);

            // Info panel starts hidden with empty text and an Undefined internal state by default.
            InfoPanelState = new InfoPanelState(
                isVisible: false,
                isEligible: false,
                description: "",
                customStateName: "");
        }

        /// <summary>
        /// Deep copy: every sub-state is a new object, so edits to the clone never reach this
        /// instance or presenters holding the old objects.
        /// </summary>
        public BottomUiState Clone()
        {
            // The object initializer runs after the parameterless constructor, so the default
            // objects are created and then replaced. Each right-hand side reads this instance's
            // fields, not those of newState. Description and CustomStateName are reused as they
            // are, since .NET strings cannot be modified in place.
            var newState = new BottomUiState
            {
                BottomPanelState = 
                    new BottomPanelPresenterState(showBonusSpins: BottomPanelState.ShowBonusSpins),
                SpinStopButtonState =
                    new SpinStopButtonPresenterState(
                        isDisabled: SpinStopButtonState.IsDisabled,
                        showGiftedSpins: SpinStopButtonState.ShowGiftedSpins,
                        internalState: SpinStopButtonState.InternalState),
                AutoSpinButtonState = new AutoSpinButtonPresenterState(
                    isDisabled: AutoSpinButtonState.IsDisabled,
                    internalState: AutoSpinButtonState.InternalState),
                BetTierButtonState = new BetTierButtonPresenterState(isDisabled: BetTierButtonState.IsDisabled,
                    showGiftedSpins: BetTierButtonState.ShowGiftedSpins),
                PaytableButtonState =
                    new ButtonPresenterState(isDisabled: PaytableButtonState.IsDisabled),
                BetTierPanelState =
                    new TooltipPresenterState(isVisible: BetTierPanelState.IsVisible),
                TotalBetPresenterState = new TotalBetPresenterState(showGiftedSpins: TotalBetPresenterState.ShowGiftedSpins),
                MaxBetButtonState = new ButtonPresenterState(isDisabled: MaxBetButtonState.IsDisabled),
                MaxBetTooltipState =
                    new TooltipPresenterState(isVisible: MaxBetTooltipState.IsVisible),
                BetIncreaseButtonState =
                    new BetChangeButtonPresenterState(isBetLimited: BetIncreaseButtonState.IsBetLimited,
                        isDisabled: BetIncreaseButtonState.IsDisabled),
                BetDecreaseButtonState =
                    new BetChangeButtonPresenterState(isBetLimited: BetDecreaseButtonState.IsBetLimited,
                        isDisabled: BetDecreaseButtonState.IsDisabled),
                InfoPanelState = new InfoPanelState(
                    isVisible: InfoPanelState.IsVisible,
                    isEligible: InfoPanelState.IsEligible,
                    description: InfoPanelState.Description,
                    customStateName: InfoPanelState.CustomStateName,
                    internalState: InfoPanelState.InternalState),
            };

            return newState;
        }

        /// <summary>
        /// Each initializer changes only the named flags on the objects the constructor made;
        /// gifted spins, bonus spins and total bet keep their defaults.
        /// </summary>
        public static BottomUiState AllDisabled()
        {
            // Nested initializers such as {IsDisabled = true} assign onto the objects the
            // constructor made, not new ones. The visibility lines restate defaults that are
            // already false. A bet change button here has IsBetLimited false, yet its presenter
            // still shows "dis" because IsDisabled is true.
            return new BottomUiState
            {
                AutoSpinButtonState = {IsDisabled = true},
                BetTierButtonState = {IsDisabled = true},
                BetDecreaseButtonState = {IsDisabled = true},
                BetIncreaseButtonState = {IsDisabled = true},
                BetTierPanelState = {IsVisible = false},
                PaytableButtonState = {IsDisabled = true},
                SpinStopButtonState = {IsDisabled = true},
                MaxBetButtonState = {IsDisabled = true},
                MaxBetTooltipState = {IsVisible = false},
                InfoPanelState = {IsVisible = false}
            };
        }
    }
}
