/*
 * A modal about popup that turns its button clicks into five events: terms of service, privacy,
 * rules, payment settings and payment terms. The constructor wires the close button, then finds
 * two state containers under "states_buttons". The default state and the payment-buttons state
 * each hold their own copy of the terms, privacy and rules buttons, so both copies raise the same
 * event. The payment settings and payment terms buttons exist only in the payment state.
 * ShowPaymentButtons switches the container to that state.
 */
using System;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.About
{
    public class AboutPopup : Popup<Unit>, IAboutPopup
    {
        /// <summary>
        /// Each event starts with an empty delegate, so the click lambdas can invoke it with no
        /// subscriber and need no null check.
        /// </summary>
        public event Action TermsOfServiceClicked = delegate { };
        public event Action PrivacyClicked = delegate { };
        public event Action RulesClicked = delegate { };
        public event Action PaymentSettingsClicked = delegate { };
        public event Action PaymentTermsClicked = delegate { };
        
        private readonly ControlNode _stateButtons;

        public AboutPopup(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            HandleCloseButton(_rootNode.FindByIdAndVerify<AbstractButtonNode>("close_btn"));
            
            _stateButtons = _rootNode.FindById<ControlNode>("states_buttons");
            var defaultState = _stateButtons.FindById<ContainerNode>("default_state");
            // Both state containers use the same button ids, so each id is looked up once per
            // container.
            var paymentButtonsState = _stateButtons.FindById<ContainerNode>("withPaymentButtons_state");
            var termsButton = defaultState.FindById<ButtonNode>("terms_btn");
            var termsButtonWithPaymentButtons = paymentButtonsState.FindById<ButtonNode>("terms_btn");
            termsButton.Clicked += () => TermsOfServiceClicked();
            termsButtonWithPaymentButtons.Clicked += () => TermsOfServiceClicked();
            
            var privacyButton = defaultState.FindById<ButtonNode>("privacy_btn");
            var privacyButtonWithPaymentButtons = paymentButtonsState.FindById<ButtonNode>("privacy_btn");
            privacyButton.Clicked += () => PrivacyClicked();
            privacyButtonWithPaymentButtons.Clicked += () => PrivacyClicked();
            
            var rulesButton = defaultState.FindById<ButtonNode>("rules_btn");
            var rulesButtonWithPaymentButtons = paymentButtonsState.FindById<ButtonNode>("rules_btn");
            rulesButton.Clicked += () => RulesClicked();
            rulesButtonWithPaymentButtons.Clicked += () => RulesClicked();

            // These two buttons are looked up only in the payment-buttons state.
            var paymentSettingsButton = paymentButtonsState.FindById<ButtonNode>("payment_settings_btn");
            paymentSettingsButton.Clicked += () => PaymentSettingsClicked();

            var paymentTermsButton = paymentButtonsState.FindById<ButtonNode>("payment_terms_btn");
            paymentTermsButton.Clicked += () => PaymentTermsClicked();
        }

        /// <summary>
        /// This is the only call here that changes the state of the button container.
        /// </summary>
        public void ShowPaymentButtons() => _stateButtons.ToState("withPaymentButtons");
    }
}
