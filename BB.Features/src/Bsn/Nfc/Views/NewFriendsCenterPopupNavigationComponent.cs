/*
 * Holds a popup's back and close buttons and switches which one is visible. The caller wires up
 * both buttons through the action passed to the constructor, so click handling stays outside this
 * class.
 */
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.Components;

namespace BB.Features.Bsn.Nfc.Views
{
    public class NewFriendsCenterPopupNavigationComponent : INewFriendsCenterPopupNavigationComponent
    {
        private readonly IControlComponentHolder _backButtonVisibility;
        private readonly IControlComponentHolder _closeButtonVisibility;

        public NewFriendsCenterPopupNavigationComponent(AbstractNode root, System.Action<AbstractButtonNode> handleCloseButtonAction)
        {
            _backButtonVisibility = root.FindByIdAndVerify<IControlComponentHolder>("back_btn_visibility");
            _closeButtonVisibility = root.FindByIdAndVerify<IControlComponentHolder>("close_btn_visibility");

            AbstractButtonNode backButton = root.FindByIdAndVerify<AbstractButtonNode>("back_btn");

            AbstractButtonNode closeButton = root.FindByIdAndVerify<AbstractButtonNode>("close_btn");

            // The same action receives both buttons, back first, so the caller can attach
            // identical handling to each.
            handleCloseButtonAction.Invoke(backButton);
            handleCloseButtonAction.Invoke(closeButton);
        }

        public void SetupNavigationButtons(bool showCloseButton)
        {
            // Exactly one button is shown: true shows close and hides back, and false does the
            // reverse.
            _backButtonVisibility.ToState(showCloseButton ? "hide" : "show");
            _closeButtonVisibility.ToState(showCloseButton ? "show" : "hide");
        }
    }
}
