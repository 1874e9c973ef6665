/*
 * Makes a button need a second press by way of a tooltip: the first click shows the tooltip, and a
 * click while it is shown raises ClickConfirmed and hides it. Before that, the registered async
 * validators run in order, and a false result abandons the click. The registered predicates can
 * skip the tooltip so that the click is confirmed at once. A "confirm_btn_hidden" event from the
 * button hides the tooltip and raises ButtonHidden. Showing and hiding play the "bounce_in" and
 * "bounce_out" states on the tooltip node.
 */
namespace BB.Features.Views.Components
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using BB.MonosyneExt;
    using BB.MonosyneExt.Utils;
    using BB.UI;
    using Monosyne;
    using Monosyne.Events;
    using Monosyne.Scene.Components;
    using Monosyne.Scene.V3;
    using Monosyne.Scene.V3.Widgets;
    using Utils;

    public class ConfirmationTooltipComponent : TooltipComponentBase, IConfirmationTooltipComponent
    {
        /// <summary>
        /// This is the same node passed to the base class as tooltipStates, kept here to play the
        /// show and hide states.
        /// </summary>
        private readonly IControlComponentHolder _visibilityStates;
        private readonly AbstractButtonNode _button;

        /// <summary>
        /// Both lists grow only through AddPredicate and AddValidator and are never cleared here.
        /// </summary>
        private readonly List<Func<bool>> _predicates;
        private readonly List<Func<Task<bool>>> _validators;

        public event Action ClickConfirmed = delegate { };

        public event Action ButtonHidden = delegate { };

        public ConfirmationTooltipComponent(InputManager inputManager, ControlNode tooltipStates, AbstractButtonNode button)
            : base(inputManager, tooltipStates, true, false)
        {
            _button = button;
            _visibilityStates = tooltipStates;

            _predicates = new List<Func<bool>>();
            _validators = new List<Func<Task<bool>>>();

            _button.Clicked += OnButtonClicked;
            _button.AddEventHandler("confirm_btn_hidden", OnButtonHidden);
        }

        public override void Dispose()
        {
            // Detaches the click handler before base disposal, so later clicks no longer reach
            // OnButtonClicked.
            _button.Clicked -= OnButtonClicked;

            base.Dispose();
        }

        public void AddPredicate(Func<bool> predicate)
        {
            _predicates.Add(predicate);
        }

        public void AddValidator(Func<Task<bool>> validator)
        {
            _validators.Add(validator);
        }

        protected override void OnShown()
        {
            _visibilityStates.ToState("bounce_in");
        }

        protected override void OnHidden()
        {
            _visibilityStates.ToState("bounce_out");
        }

        /// <summary>
        /// A point over the button yields false, leaving that press to OnButtonClicked.
        /// </summary>
        protected override bool IsTouchAllowed(Point touchPoint)
        {
            return !_button.IsInPoint(touchPoint);
        }

        /// <summary>
        /// Validators are awaited one at a time in registration order, and the first false returns
        /// early, so later validators and all predicates are skipped. Example: with validators
        /// [true], predicates [false, false] and the tooltip hidden, the click calls Show(); a
        /// second click, now with the tooltip shown, raises ClickConfirmed and then calls Hide().
        /// </summary>
        private async void OnButtonClicked()
        {
            bool needToSkipTooltip = false;

            foreach (Func<Task<bool>> validator in _validators)
            {
                bool isValidated = await validator.Invoke();

                if (isValidated == false)
                {
                    return;
                }
            }

            foreach (Func<bool> predicate in _predicates)
            {
                // The |= operator does not short-circuit, so every predicate runs even after one
                // has returned true.
                needToSkipTooltip |= predicate.Invoke();
            }

            if (needToSkipTooltip)
            {
                // A skipped tooltip confirms the click without changing whether the tooltip is
                // shown.
                ClickConfirmed.Invoke();
            }
            else if (IsShown)
            {
                ClickConfirmed.Invoke();
                Hide();
            }
            else
            {
                Show();
            }
        }

        /// <summary>
        /// The event argument is not used; the tooltip is hidden before ButtonHidden is raised.
        /// </summary>
        private void OnButtonHidden(Event a)
        {
            Hide();
            ButtonHidden.Invoke();
        }
    }
}
