/*
 * Drives the spin/stop button: depending on the current state, a press starts a spin through the
 * spin manager or raises StopClicked. Presses also come from the aggregator's ApparatusTouched
 * event and from the space key, and both of these are ignored while bonus spins are active. It
 * also shows the gifted spin count, kept current through the aggregator's gifted spin events. A
 * separate up3 look is used when gifted spins are to be shown on an enabled spin button.
 */
using System;
using System.Globalization;
using BB.Controllers;
using BB.Slots.Common.Flow;
using BB.Slots.Common.Ui.Bottom.Presenters.Common;
using BB.Slots.Common.Ui.Bottom.States;
using Monosyne.Input;
using Monosyne.Platform;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Slots.Common.Data;

namespace BB.Slots.Common.Ui.Bottom.Presenters.V1
{
    using JetBrains.Annotations;
    internal class SpinStopV1Presenter : AbstractSpinButtonPresenter<SpinStopButtonPresenterState>
    {
        [NotNull]
        private readonly ISoftInput _softInput;
        [CanBeNull]
        private readonly IKeyboard _keyboard;
        [NotNull]
        private readonly ISpinManager _spinManager;
        [NotNull]
        private readonly NavigationStack _navigationStack;
        [NotNull]
        private readonly ISlotStateProvider _slotStateProvider;
        [NotNull]
        private readonly AbstractTextRendererNode _giftedSpinsText;

        public SpinStopV1Presenter([NotNull] ButtonNode button,
            [NotNull] IPlatform platform,
            [NotNull] ISpinManager spinManager,
            [NotNull] NavigationStack navigationStack,
            [NotNull] ISlotStateProvider slotStateProvider,
            [NotNull] MachineEventsAggregator aggregator)
            : base(button, null, aggregator)
        {
            _softInput = platform.SoftInput;
            _keyboard = platform.Keyboard;
            _spinManager = spinManager;
            _navigationStack = navigationStack;
            _slotStateProvider = slotStateProvider;
            _keyboard.KeyUp += KeyboardOnKeyUp;
            Aggregator.ApparatusTouched.Subscribe(RaiseClickOnRegularSpins);
            Aggregator.GiftedSpinAdded.Subscribe(UpdateGiftedSpins);
            Aggregator.GiftedSpinUsed.Subscribe(UpdateGiftedSpins);
            _giftedSpinsText = button.FindById<AbstractTextRendererNode>("tf_gifts_count");
            // Fills in the gifted count once at start; later changes arrive through the events
            // above.
            UpdateGiftedSpins(_slotStateProvider.GiftedSpins.SpinsCount);
        }

        private void UpdateGiftedSpins(int count)
        {
            // Invariant culture keeps the count free of locale formatting.
            _giftedSpinsText.SetText(count.ToString(CultureInfo.InvariantCulture));
        }

        private void RaiseClickOnRegularSpins()
        {
            // Touches and space presses act only outside bonus spins.
            if (!_slotStateProvider.BonusSpins.IsActive)
            {
                RaiseClickEvent();
            }
        }

        private void KeyboardOnKeyUp(Monosyne.Events.KeyEvent keyEvent)
        {
            // Space counts only when the last navigation entry is tagged SidePanelButton and no
            // soft keyboard is open, so a space typed into a text field does not press the button.
            if (_navigationStack.Last().NavigationTag == "SidePanelButton" &&
                !_softInput.IsOpened &&
                keyEvent.KeyCode == Keys.Space)
            {
                RaiseClickOnRegularSpins();
            }
        }

        protected override SpinStopButtonPresenterState GetButtonState(BottomUiState state)
        {
            return state.SpinStopButtonState;
        }

        public override void UpdateState([NotNull] BottomUiState state)
        {
            // Identical states are ignored.
            if (CurrentState != null && CurrentState.Equals(state.SpinStopButtonState))
            {
                return;
            }

            // For an enabled spin button that shows gifted spins, up3 replaces the base handling,
            // and the state is recorded here because base.UpdateState is skipped.
            if (!state.SpinStopButtonState.IsDisabled &&
                state.SpinStopButtonState.ShowGiftedSpins &&
                state.SpinStopButtonState.InternalState == SpinStopButtonInternalState.Spin)
            {
                CurrentState = state.SpinStopButtonState;
                Container.ToState("up3");
                return;
            }

            base.UpdateState(state);
        }

        protected override void RaiseClickEvent()
        {
            // A disabled state ignores every press source.
            if (CurrentState.IsDisabled)
            {
                return;
            }

            // Spin goes to the spin manager and Stop is only raised on the aggregator; any other
            // internal state does nothing.
            switch (CurrentState.InternalState)
            {
                case SpinStopButtonInternalState.Spin:
                    _spinManager.StartSpinIfPossible();
                    break;
                case SpinStopButtonInternalState.Stop:
                    Aggregator.StopClicked.Raise();
                    break;
            }
        }

        public override void Dispose()
        {
            _keyboard.KeyUp -= KeyboardOnKeyUp;
            Aggregator.ApparatusTouched.Unsubscribe(RaiseClickOnRegularSpins);
            Aggregator.GiftedSpinAdded.Unsubscribe(UpdateGiftedSpins);
            Aggregator.GiftedSpinUsed.Unsubscribe(UpdateGiftedSpins);
            base.Dispose();
        }
    }
}
