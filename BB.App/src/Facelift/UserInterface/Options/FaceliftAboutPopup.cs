/*
 * Wraps a loaded popup scene node so callers can react to its link buttons and drive its animation
 * states. The constructor looks up each button and two state machine holders by id, and forwards
 * each button click to a matching public event. ShowAsync and HideAsync move the popup state
 * machine, while ShowPaymentButtons moves a separate button-layout state machine.
 */
using System;
using BB.Assets;
using BB.Features.Utils.Showing.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.App.Facelift.UserInterface.Options
{
    public class FaceliftAboutPopup : Popup<Unit>, IFaceliftAboutPopup
    {
        private readonly IControlComponentHolder _buttonsStates;
        private readonly IControlComponentHolder _popupStates;

        /// <summary>
        /// Each event starts with an empty handler, so the forwarding lambdas can raise it without
        /// a null check even when nobody subscribed.
        /// </summary>
        public event Action TermsOfServiceClicked = () => { };
        public event Action PrivacyClicked = () => { };
        public event Action RewardsRulesClicked = () => { };
        public event Action PaymentSettingsClicked = () => { };
        public event Action PaymentTermsClicked = () => { };

        public FaceliftAboutPopup(ContainerNode rootNode, IHierarchicContentManager contentManager) :
            base(rootNode, contentManager)
        {
            _buttonsStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("btn_states_stm");
            _popupStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("popup_stm");

            rootNode.FindByIdAndVerify<AbstractButtonNode>("terms_btn").Clicked += () => TermsOfServiceClicked();
            rootNode.FindByIdAndVerify<AbstractButtonNode>("privacy_btn").Clicked += () => PrivacyClicked();
            rootNode.FindByIdAndVerify<AbstractButtonNode>("rules_btn").Clicked += () => RewardsRulesClicked();
            rootNode.FindByIdAndVerify<AbstractButtonNode>("payment_settings_btn").Clicked += () => PaymentSettingsClicked();
            rootNode.FindByIdAndVerify<AbstractButtonNode>("payment_terms_btn").Clicked += () => PaymentTermsClicked();
            // The close button is not exposed as an event but handed to the base popup's close
            // handling.
            HandleCloseButton(_rootNode.FindByIdAndVerify<AbstractButtonNode>("close_btn"));
        }

        /// <summary>
        /// Switches the button-layout state machine to its with-payment state without waiting for
        /// the transition, unlike ShowAsync and HideAsync, which return the transition task.
        /// </summary>
        public void ShowPaymentButtons()
        {
            _buttonsStates.ToState("with_payment_btn");
        }

        public System.Threading.Tasks.Task ShowAsync()
        {
            return _popupStates.ToStateAsync("show");
        }

        public System.Threading.Tasks.Task HideAsync()
        {
            return _popupStates.ToStateAsync("hide");
        }
    }
}
