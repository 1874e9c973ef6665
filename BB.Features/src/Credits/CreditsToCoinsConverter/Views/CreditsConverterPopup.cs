/*
 * Implements the converter popup bound to a scene resource. It looks up the amount labels and the
 * up, down and convert buttons by id, turns button input into plain events for the controller, and
 * shows the amounts and button states the controller sets. Besides single clicks, the up and down
 * buttons each get a nested RepeatableTouchHandler. After a long touch, this handler raises a
 * repeated event on a game timer until the touch ends, the pointer leaves the button, or the
 * button becomes disabled. A button is enabled or disabled by moving its widget to the "up" or
 * "disabled" state.
 */
using System;
using BB.Assets;
using BB.Features.Communication.StaticData;
using BB.Features.Views.Generic;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Core.Utils;
using DynamicConfig;
using Monosyne;
using Monosyne.Content;
using Monosyne.Events;
using Monosyne.Fsm;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Scene.Components;
using PackageAttributes;

namespace BB.Features.Credits.CreditsToCoinsConverter.Views
{
    [SceneResource("builtin/features/popups/shared/convert_credits", "scene.object")]
    public class CreditsConverterPopup : PopupWithFrame<Unit>, ICreditsConverterPopup
    {
        private const string UpState = "up";
        private const string DisabledState = "disabled";

        private TtfTextNode _credits;
        private TtfTextNode _coins;
        private TtfTextNode _balance;
        private ButtonNode _btn_arrow_down;
        private ButtonNode _btn_arrow_up;
        private ButtonNode _button_convert;
        private SoundNode _btn_arrow_down_mc_sfxButtonSound;
        private SoundNode _btn_arrow_up_mc_sfxButtonSound;
        private SoundNode _button_convert_mc_sfxButtonSound;

        public CreditsConverterPopup(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager,
            IUiFactory uiFactory,
            IDynamicConfig dynamicConfig,
            IPopupKeyboardSettings keyboardSettings)
            : base(rootNode, contentManager, uiFactory)
        {
            Title = LanguageManager.GetText(59);

            // Converts repeats per second into a period, e.g. 10 per second gives 100 ms; the
            // handler raises anything below 16 ms to 16.
            var intervalMs = 1000f / dynamicConfig.Get<float>("credits_converter:repeats_per_second"); 
            // Uses the button fields, so InitializeComponents must have assigned them before this
            // constructor body runs.
            var increaseHandler = new RepeatableTouchHandler(_btn_arrow_up, intervalMs);
            // The handlers are passed to AddOwnership rather than kept in fields.
            AddOwnership(increaseHandler);
            var decreaseHandler = new RepeatableTouchHandler(_btn_arrow_down, intervalMs);
            AddOwnership(decreaseHandler);

            _button_convert.Clicked += () => ConvertClicked();
            _btn_arrow_up.Clicked += () => IncreaseClicked();
            _btn_arrow_down.Clicked += () => DecreaseClicked();
            increaseHandler.Repeated += (initial) => IncreaseRepeated(initial);
            decreaseHandler.Repeated += (initial) => DecreaseRepeated(initial);
            _button_convert.AddEnterKeyHandlerIf(keyboardSettings.HandleEnterKey);
        }

        /// <summary>
        /// Each event starts with an empty handler so it can be raised without a null check.
        /// </summary>
        public event Action ConvertClicked = () => { };

        public event Action IncreaseClicked = () => { };

        public event Action DecreaseClicked = () => { };

        public event Action<bool> IncreaseRepeated = (_) => { };

        public event Action<bool> DecreaseRepeated = (_) => { };

        public bool IncreaseEnabled
        {
            set => SetEnabled(_btn_arrow_up, value);
        }

        public bool DecreaseEnabled
        {
            set => SetEnabled(_btn_arrow_down, value);
        }

        public bool ConvertEnabled
        {
            set => SetEnabled(_button_convert, value);
        }

        public long Balance
        {
            // Only the balance has a text prefix; the other amounts show comma-separated digits
            // alone.
            set => _balance.SetText("Balance: " + value.ToCommaSeparatedString());
        }

        public long Coins
        {
            set => SetAmount(_coins, value);
        }

        public long Credits
        {
            set => SetAmount(_credits, value);
        }

        private static void SetEnabled(WidgetNode widgetNode, bool enabled)
        {
            var state = enabled ? UpState : DisabledState;

            // Moves the widget straight to the state, unlike the helpers below, which send the
            // state name as a state-machine event.
            widgetNode.ToState(state);
        }

        private static void SetAmount(TextRendererNode textRendererNode, long amount)
        {
            textRendererNode.SetText(amount.ToCommaSeparatedString());
        }

        /// <summary>
        /// Sends the disabled state name to the down button's state machine; each Async variant
        /// does the same through SendEventAsync and returns its task.
        /// </summary>
        private void Btn_arrow_down_Disabled()
        {
            _btn_arrow_down.StateMachine.SendEvent((DisabledState));
        }
        private System.Threading.Tasks.Task Btn_arrow_down_Disabled_Async()
        {
            return SendEventAsync(_btn_arrow_down, (DisabledState));
        }

        private void Btn_arrow_down_Up()
        {
            _btn_arrow_down.StateMachine.SendEvent((UpState));
        }
        private System.Threading.Tasks.Task Btn_arrow_down_Up_Async()
        {
            return SendEventAsync(_btn_arrow_down, (UpState));
        }

        private void Btn_arrow_up_Up()
        {
            _btn_arrow_up.StateMachine.SendEvent((UpState));
        }
        private System.Threading.Tasks.Task Btn_arrow_up_Up_Async()
        {
            return SendEventAsync(_btn_arrow_up, (UpState));
        }

        private void Btn_arrow_up_Disabled()
        {
            _btn_arrow_up.StateMachine.SendEvent((DisabledState));
        }
        private System.Threading.Tasks.Task Btn_arrow_up_Disabled_Async()
        {
            return SendEventAsync(_btn_arrow_up, (DisabledState));
        }

        private void Button_convert_Disabled()
        {
            _button_convert.StateMachine.SendEvent((DisabledState));
        }
        private System.Threading.Tasks.Task Button_convert_Disabled_Async()
        {
            return SendEventAsync(_button_convert, (DisabledState));
        }

        private void Button_convert_Up()
        {
            _button_convert.StateMachine.SendEvent((UpState));
        }
        private System.Threading.Tasks.Task Button_convert_Up_Async()
        {
            return SendEventAsync(_button_convert, (UpState));
        }

        protected override void InitializeComponents()
        {
            _credits = _rootNode.FindById<TtfTextNode>("credits");
            _coins = _rootNode.FindById<TtfTextNode>("coins");
            _balance = _rootNode.FindById<TtfTextNode>("balance");
            _btn_arrow_down = _rootNode.FindById<ButtonNode>("btn_arrow_down");
            _btn_arrow_up = _rootNode.FindById<ButtonNode>("btn_arrow_up");
            _button_convert = _rootNode.FindById<ButtonNode>("button_convert");
            // Each sound node is searched for within its own button, since all three share the id
            // mc_sfxButtonSound.
            _btn_arrow_down_mc_sfxButtonSound = _btn_arrow_down.FindById<SoundNode>("mc_sfxButtonSound");
            _btn_arrow_up_mc_sfxButtonSound = _btn_arrow_up.FindById<SoundNode>("mc_sfxButtonSound");
            _button_convert_mc_sfxButtonSound = _button_convert.FindById<SoundNode>("mc_sfxButtonSound");
            // Base initialization runs after this popup's nodes are found.
            base.InitializeComponents();
        }

        /// <summary>
        /// Turns a long touch on a button into a stream of Repeated events: true once at the start
        /// of the hold, then false on each timer tick.
        /// </summary>
        private sealed class RepeatableTouchHandler : IDisposable
        {
            private const int MinimalRepeatInterval = 16;
            private readonly ButtonNode _button;
            private readonly GameTimer _timer;
            private bool _active;

            public RepeatableTouchHandler(ButtonNode button, float repeatInterval)
            {
                _button = button;
                _button.EventOccured += OnEventOccurred;
                _button.StateChanged += OnStateChanged;
                _button.TouchEvent += OnTouchEvent;
                // Floors the period at 16 ms so a very high configured rate cannot make the timer
                // tick faster.
                var elapsedMs = Math.Max(MinimalRepeatInterval, repeatInterval);
                _timer = new GameTimer(elapsedMs, button.FramePulse, GameTimer.TimerMode.ElapsedEvents);
                // Stopped right after creation so ticks only begin when a long touch activates the
                // handler.
                _timer.Stop();
                _timer.Elapsed += OnElapsed;
            }

            public event Action<bool> Repeated = (_) => { };

            public void Dispose()
            {
                _button.TouchEvent -= OnTouchEvent;
                _button.EventOccured -= OnEventOccurred;
                _timer.Elapsed -= OnElapsed;
                _timer.Stop();
            }

            private void OnTouchEvent(WidgetNode widgetNode, AbstractTouchEvent e)
            {
                // While active, only release or cancel matter; while inactive, only a long touch
                // does, so a further long-touch event does not restart the hold.
                if (_active)
                {
                    if (e is UpEvent || e is CancelTouchEvent)
                    {
                        Deactivate();
                    }
                }
                else if (e is LongTouchEvent)
                {
                    Activate();
                }
            }

            private void OnEventOccurred(WidgetNode widgetNode, Event e)
            {
                if (_active)
                {
                    // Losing hover ends the hold, so sliding a finger off the button stops the
                    // repeats.
                    if (e is HoverEvent hoverEvent)
                    {
                        if (!hoverEvent.Hover)
                        {
                            Deactivate();
                        }
                    }
                }
            }

            private void OnStateChanged(int state)
            {
                // Any state change that leaves the button disabled ends the hold, for example when
                // the controller disables an arrow at the balance or at zero.
                if (_button.Disabled)
                {
                    Deactivate();
                }
            }

            private void OnElapsed()
            {
                Repeated(false);
            }

            private void Activate()
            {
                // Repeated(true) is raised before the timer starts, so listeners get the first
                // step at once and can reset their own step size.
                Repeated(true);
                _active = true;
                _timer.Start();
            }

            private void Deactivate()
            {
                _active = false;
                _timer.Stop();
            }
        }
    }
}
