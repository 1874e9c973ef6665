/*
 * Builds a popup where the user picks a login method (Apple, OneConnect or Facebook) or logs out
 * through a confirmation step. The placeholder starts with the connect screen. The logout button
 * swaps it for the confirmation screen, whose resume button swaps back and whose logout button
 * raises LogoutSelected. Callers show or hide each option through the visibility setters, and
 * login choices leave the popup as LoginModeSelected events.
 */
using System;
using BB.Assets;
using BB.Features.Communication;
using BB.MonosyneExt;
using ContentSystem.Scenes;
using JetBrains.Annotations;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Layout;
using Monosyne.Scene.V3.Widgets;

namespace BB.App.Facelift.UserInterface.Options.Views.Popups
{
    public class SocialConnectPopup : Popup<Unit>, ISocialConnectPopup
    {
        [NotNull]
        private readonly BoundsLayoutElementNode _appleLayout;
        [NotNull]
        private readonly BoundsLayoutElementNode _oneConnectLayout;
        [NotNull]
        private readonly BoundsLayoutElementNode _facebookLayout;
        [NotNull]
        private readonly BoundsLayoutElementNode _logoutLayout;
        [NotNull]
        private readonly ContainerNode _placeholder;
        [NotNull]
        private readonly ContainerNode _logoutScreen;
        [NotNull]
        private readonly ContainerNode _connectScreen;

        /// <summary>
        /// Both events start with empty handlers, so the click lambdas can raise them without null
        /// checks.
        /// </summary>
        public event Action<LoginMode> LoginModeSelected = a => { };
        public event Action LogoutSelected = () => { };

        public SocialConnectPopup(
            [NotNull] ContainerNode rootNode,
            [NotNull] IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _connectScreen = contentManager.Load<ContainerNode>("content_connect_logout.object");
            _logoutScreen = contentManager.Load<ContainerNode>("content_logout.object");
            _placeholder = rootNode.FindByIdAndVerify<ContainerNode>("content_ph");

            var closeButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("close_btn");
            _placeholder.AddChild(_connectScreen);

            var appleButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("apple_btn");
            var oneconnectButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("email_phone_btn");
            var facebookButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("fb_btn");
            var logoutButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("logout_btn");
            // Each login button raises LoginModeSelected with a fixed mode; for example, the
            // Facebook button passes LoginMode.Facebook. The logout button only switches screens.
            appleButton.Clicked += () => LoginModeSelected(LoginMode.Apple);
            oneconnectButton.Clicked += () => LoginModeSelected(LoginMode.OneConnect);
            facebookButton.Clicked += () => LoginModeSelected(LoginMode.Facebook);
            logoutButton.Clicked += OnLogoutButtonClicked;

            // Each option's layout element is kept so that the visibility setters can show or hide
            // that option.
            _appleLayout = rootNode.FindByIdAndVerify<BoundsLayoutElementNode>("apple_layout");
            _oneConnectLayout = rootNode.FindByIdAndVerify<BoundsLayoutElementNode>("email_layout");
            _facebookLayout = rootNode.FindByIdAndVerify<BoundsLayoutElementNode>("facebook_layout");
            _logoutLayout = rootNode.FindByIdAndVerify<BoundsLayoutElementNode>("logout_layout");

            // The "logout_btn" id is looked up again here, scoped to the logout screen; this is
            // the confirming button, separate from the rootNode lookup above.
            var finalLogoutButton = _logoutScreen.FindByIdAndVerify<AbstractButtonNode>("logout_btn");
            var finalResumeButton = _logoutScreen.FindByIdAndVerify<AbstractButtonNode>("resume_btn");
            finalLogoutButton.Clicked += OnFinalLogoutButtonClicked;
            finalResumeButton.Clicked += OnFinalResumeButtonClicked;

            _placeholder.AddOwnership(_connectScreen);
            _placeholder.AddOwnership(_logoutScreen);

            HandleCloseButton(closeButton);
            HandleBackButton();
        }

        public void SetAppleVisibility(bool isVisible)
        {
            _appleLayout.SetLayoutElementVisibility(isVisible);
        }

        public void SetOneConnectVisibility(bool isVisible)
        {
            _oneConnectLayout.SetLayoutElementVisibility(isVisible);
        }

        public void SetFacebookVisibility(bool isVisible)
        {
            _facebookLayout.SetLayoutElementVisibility(isVisible);
        }

        public void SetLogoutVisibility(bool isVisible)
        {
            _logoutLayout.SetLayoutElementVisibility(isVisible);
        }

        private void OnLogoutButtonClicked()
        {
            // Swaps one child for the other rather than clearing the placeholder; resume reverses
            // the same two steps.
            _placeholder.RemoveChild(_connectScreen);
            _placeholder.AddChild(_logoutScreen);
        }

        private void OnFinalResumeButtonClicked()
        {
            _placeholder.RemoveChild(_logoutScreen);
            _placeholder.AddChild(_connectScreen);
        }

        /// <summary>
        /// Only raises LogoutSelected; this method neither swaps back to the connect screen nor
        /// closes the popup.
        /// </summary>
        private void OnFinalLogoutButtonClicked()
        {
            LogoutSelected();
        }
    }
}
