/*
 * Tooltip that is shown on request and hides on any touch release or key release, or when an
 * optional countdown runs out. Show subscribes to the touch translator and the keyboard, and every
 * hide path unsubscribes them. The IsHidden flag stops a repeated Show or Hide from subscribing
 * twice or replaying its transition.
 */
using System;
using BB.Slots.Common.Data;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Constants;
using Monosyne.Input;
using Monosyne.Scene.Components;
using Monosyne.Events;

namespace BB.Slots.Common.Views
{
    internal class SlotTooltip : IDisposable
    {
        private readonly IControlComponentHolder _control;
        private readonly Game _game;
        private readonly AbstractTouchTranslator _touchTranslator;
        private readonly int _timeoutDuration;
        private readonly ActionActivator _activator;

        public SlotTooltip(IControlComponentHolder control, Game game, AbstractTouchTranslator touchTranslator)
        {
            _control = control;
            _game = game;
            _touchTranslator = touchTranslator;
            // The countdown state's duration is truncated to an int; zero, or no countdown state,
            // turns off auto-hide.
            _timeoutDuration = _control.HasState("countdown") ? (int)_control.FindStateDuration("countdown") : 0;
            _activator = new ActionActivator(_control.FramePulse);
            IsHidden = true;
        }

        public bool IsHidden { get; private set; }

        public void Show()
        {
            if (IsHidden)
            {
                _control.ToState("show");
                _touchTranslator.Translated += TouchTranslatorOnTranslated;
                _game.Platform.Keyboard.KeyUp += KeyboardOnKeyUp;
                IsHidden = false;

                if (_timeoutDuration > 0)
                {
                    // Stopping first discards any pending timeout before a new sequence is
                    // assigned and started.
                    _activator.Stop();
                    _activator.Action = new SequenceInterval(
                        new EmptyIntervalAction(_timeoutDuration),
                        new FuncIntervalAction(() =>
                        {
                            _touchTranslator.Translated -= TouchTranslatorOnTranslated;
                            _game.Platform.Keyboard.KeyUp -= KeyboardOnKeyUp;
                            _control.ToStateSafe("timeout_hide");
                            IsHidden = true;
                        }, false));
                    _activator.Start();
                }
            }    
        }

        public void Hide()
        {
            if (!IsHidden)
            {
                // Stopping the activator keeps a pending timeout from firing after a manual hide.
                _activator.Stop();
                _control.ToState("hide");
                _touchTranslator.Translated -= TouchTranslatorOnTranslated;
                _game.Platform.Keyboard.KeyUp -= KeyboardOnKeyUp;
                IsHidden = true;
            }
        }

        private void TouchTranslatorOnTranslated(Event e)
        {
            // Only a release ends the tooltip, so the press that starts a touch does not close it.
            if (e is UpEvent)
            {
                Hide();
            }
        }

        private void KeyboardOnKeyUp(KeyEvent e)
        {
            Hide();
        }

        /// <summary>
        /// Removing a handler that was never added has no effect, so Dispose can run in any state.
        /// </summary>
        public void Dispose()
        {
            _touchTranslator.Translated -= TouchTranslatorOnTranslated;
            _game.Platform.Keyboard.KeyUp -= KeyboardOnKeyUp;
        }
    }
}
