/*
 * Drives the V2 spin/stop button, which also handles auto spin. Clicks, the Space key, the
 * aggregator's ApparatusTouched event and long touches all act on the state last applied by
 * UpdateState: short inputs spin or stop, and a long touch starts auto spin. Keyboard and
 * apparatus input pass through a check that blocks them while bonus spins are active. All four
 * subscriptions made in the constructor are removed in Dispose.
 */
using System;
using BB.Controllers;
using BB.Slots.Common.Data;
using BB.Slots.Common.Flow;
using BB.Slots.Common.Ui.Bottom.Presenters.Common;
using BB.Slots.Common.Ui.Bottom.States;
using Monosyne.Events;
using Monosyne.Input;
using Monosyne.Platform;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using BB.MonosyneExt.Utils;

namespace BB.Slots.Common.Ui.Bottom.Presenters.V2
{
    internal class SpinStopButtonV2Presenter : Presenters.Common.IBottomUiPresenter
    {
        private readonly ButtonNode _button;
        private readonly ISpinManager _spinManager;
        private readonly NavigationStack _navigationStack;
        private readonly ISlotStateProvider _slotStateProvider;
        private readonly ISoftInput _softInput;
        private readonly IKeyboard _keyboard;
        private readonly MachineEventsAggregator _aggregator;

        /// <summary>
        /// Last SpinStopButtonState applied; it stays null until the first UpdateState, and long
        /// touches are ignored until then.
        /// </summary>
        private SpinStopButtonPresenterState _currentSpinState;
        /// <summary>
        /// Internal state of the auto-spin part of the last update. When it is not Spin, the button
        /// shows the 3 visuals and a Stop click raises AutoSpinStopClicked.
        /// </summary>
        private SpinStopButtonInternalState _currentAutoSpinState;

        public SpinStopButtonV2Presenter(ButtonNode button, ISpinManager spinManager, IPlatform platform, NavigationStack navigationStack,
            ISlotStateProvider slotStateProvider, MachineEventsAggregator aggregator)
        {
            _button = button;
            _spinManager = spinManager;
            _navigationStack = navigationStack;
            _slotStateProvider = slotStateProvider;
            _softInput = platform.SoftInput;
            _keyboard = platform.Keyboard;
            _keyboard.KeyUp += KeyboardOnKeyUp;
            _aggregator = aggregator;

            _aggregator.ApparatusTouched.Subscribe(RaiseClickOnRegularSpins);
            _button.Clicked += RaiseClickEvent;
            _button.TouchEvent += ButtonOnTouchEvent;
        }

        private void KeyboardOnKeyUp(KeyEvent keyEvent)
        {
            // Space counts only when Last yields null or the last navigation entry is tagged
            // SidePanelButton, and never while the soft input is open.
            var last = _navigationStack.Last();
            if (last == null || last.NavigationTag == "SidePanelButton")
            {
                if (!_softInput.IsOpened && keyEvent.KeyCode == Keys.Space)
                    RaiseClickOnRegularSpins();
            }
        }

        private void RaiseClickOnRegularSpins()
        {
            if (!_slotStateProvider.BonusSpins.IsActive)
                RaiseClickEvent();
        }

        private void ButtonOnTouchEvent(WidgetNode button, AbstractTouchEvent e)
        {
            // A long touch on an enabled button starts auto spin only while the auto-spin internal
            // state is Spin; the event is accepted and the widget is put back to Normal.
            if (e is LongTouchEvent && _currentSpinState != null)
            {
                if (!_currentSpinState.IsDisabled)
                {
                    if (_currentAutoSpinState == SpinStopButtonInternalState.Spin)
                    {
                        e.Accept();
                        _spinManager.StartAutoSpinIfPossible();
                        button.WidgetState = WidgetState.Normal;
                    }
                }
            }
        }

        public void UpdateState(BottomUiState state)
        {
            // Current state could be changed
            if (_currentSpinState == null
                || !_currentSpinState.Equals(state.SpinStopButtonState)
                || _currentAutoSpinState != state.AutoSpinButtonState.InternalState)
            {
                _currentAutoSpinState = state.AutoSpinButtonState.InternalState;
                // With an auto state of Spin, a Spin state gives up or dis and a Stop state gives
                // up2 or dis2. Any other auto state gives up3 or dis3, whatever the spin state.
                // The disabled flag chooses dis over up. Example: an enabled Stop state with an
                // auto state of Spin shows up2.
                switch (state.SpinStopButtonState.InternalState)
                {
                    case SpinStopButtonInternalState.Spin:
                        if (_currentAutoSpinState == SpinStopButtonInternalState.Spin)
                        {
                            _button.ToState(state.SpinStopButtonState.IsDisabled ? "dis" : "up");
                        }
                        else
                        {
                            _button.ToState(state.SpinStopButtonState.IsDisabled ? "dis3" : "up3");
                        }
                        break;
                    case SpinStopButtonInternalState.Stop:
                        if (_currentAutoSpinState == SpinStopButtonInternalState.Spin)
                        {
                            _button.ToState(state.SpinStopButtonState.IsDisabled ? "dis2" : "up2");
                        }
                        else
                        {
                            _button.ToState(state.SpinStopButtonState.IsDisabled ? "dis3" : "up3");
                        }
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
                _currentSpinState = state.SpinStopButtonState;
            }
        }

        protected void RaiseClickEvent()
        {
            var disabled = _currentSpinState.IsDisabled;
            if (disabled)
                return;

            // Spin starts a spin. Stop raises StopClicked while the auto-spin state is Spin and
            // AutoSpinStopClicked otherwise, matching the 2 and 3 visuals.
            switch (_currentSpinState.InternalState)
            {
                case SpinStopButtonInternalState.Spin:
                    _spinManager.StartSpinIfPossible();
                    break;
                case SpinStopButtonInternalState.Stop:
                    if (_currentAutoSpinState == SpinStopButtonInternalState.Spin)
                        _aggregator.StopClicked.Raise();
                    else
                        _aggregator.AutoSpinStopClicked.Raise();
                    break;
            }
        }

        public virtual void Adjust()
        {

        }

        public virtual void Dispose()
        {
            _aggregator.ApparatusTouched.Unsubscribe(RaiseClickOnRegularSpins);
            _button.TouchEvent -= ButtonOnTouchEvent;
            _button.Clicked -= RaiseClickEvent;
            _keyboard.KeyUp -= KeyboardOnKeyUp;
        }
    }
}
