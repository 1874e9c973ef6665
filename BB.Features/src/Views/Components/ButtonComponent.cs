/*
 * Wraps a button node so that a long press puts it into a hold-on mode, kept apart from ordinary
 * clicks. The constructor subscribes to the node's click and touch events. A long touch while the
 * component is enabled cancels that touch, raises HoldOnStarted and sets the hold flag, so the
 * next click raises HoldOnStopped instead of ButtonClicked. The public methods switch the node's
 * visual state and set whether long touches are honoured.
 */
namespace BB.Features.Views.Components
{
    using System;
    using BB.MonosyneExt.Utils;
    using Monosyne.Events;
    using Monosyne.Scene.V3.Widgets;

    public abstract class ButtonComponent : IHoldOnButtonComponent
    {
        private readonly AbstractButtonNode _button;

        /// <summary>
        /// Set by a long touch and cleared by the next click or by StopHoldOn; it decides which
        /// event a click raises.
        /// </summary>
        private bool _isHoldOn;
        /// <summary>
        /// A long touch starts hold-on only while this is true; StartHoldOn and DisableButton clear
        /// it, EnableButton and StopHoldOn set it.
        /// </summary>
        private bool _componentEnabled = true;

        /// <summary>
        /// Empty delegates let the handlers call Invoke without a null check.
        /// </summary>
        public event Action ButtonClicked = delegate { };
        public event Action HoldOnStarted = delegate { };
        public event Action HoldOnStopped = delegate { };

        protected ButtonComponent(AbstractButtonNode componentRootNode)
        {
            _button = componentRootNode;
            _button.Clicked += OnButtonClicked;
            _button.TouchEvent += OnButtonTouchEvent;
        }

        public virtual void EnableButton()
        {
            _button.ToState("up");

            _componentEnabled = true;
        }

        public virtual void StartHoldOn()
        {
            _button.ToState("up2");

            // Clearing the flag stops another long touch from starting hold-on while the button is
            // in this state.
            _componentEnabled = false;
        }

        public virtual void DisableButton()
        {
            _button.ToState("dis");

            _componentEnabled = false;
        }

        public virtual void StopHoldOn()
        {
            _button.ToState("up");
            
            _componentEnabled = true;
            _isHoldOn = false;
        }

        private void OnButtonClicked()
        {
            if (_isHoldOn)
            {
                HoldOnStopped.Invoke();
                _isHoldOn = false;
            }
            else
            {
                ButtonClicked.Invoke();
            }
        }

        private void OnButtonTouchEvent(WidgetNode widgetNode, AbstractTouchEvent abstractTouchEvent)
        {
            if (_componentEnabled && abstractTouchEvent is LongTouchEvent)
            {
                // Sends a cancel event for this same touch to the button node before hold-on
                // begins.
                _button.SendEvent(new CancelTouchEvent(abstractTouchEvent.Touch));
                
                HoldOnStarted.Invoke();

                _isHoldOn = true;
            }
        }
    }
}
