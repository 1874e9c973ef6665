/*
 * A popup reporting that a purchase could not be completed, built on the shared incentives scene
 * resource. InitializeComponents resolves the text nodes and the continue button. The constructor
 * then sets fixed texts that point the user to device settings. The popup's result type is
 * Monosyne.Unit, so closing it carries no value back to the caller.
 */
using Monosyne.Fsm;
using Monosyne.Scene;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using BB.Assets;
using BB.Controllers;
using BB.Features.Payments.Common.Ui.Views;
using BB.Features.Views.Generic;
using BB.MonosyneExt.Utils;
using PackageAttributes;

namespace BB.Features.Payments.Views
{
    [SceneResource("builtin/features/popups/shared/incentives", "scene.object")]
    public class PaymentsRestrictedPopup : PopupWithFrame<Monosyne.Unit>, IPaymentsRestrictedPopup
    {
        private BitmapTextNode _tf_title;
        private MultilineBitmapTextNode _tf_text;
        private ButtonNode _btn_continue;
        private BitmapTextNode _btn_title;
        private SoundNode _mc_sfxButtonSound;

        /// <summary>
        /// Uses _btn_continue, _tf_title, _tf_text and _btn_title in its body, so all of them must
        /// already be resolved when it runs.
        /// </summary>
        public PaymentsRestrictedPopup(ContainerNode rootNode, Monosyne.Content.IHierarchicContentManager contentManager, IUiFactory uiFactory) : base(rootNode, contentManager, uiFactory)
        {
            // No result argument is passed, in contrast to the success popup. The button only
            // closes the popup.
            HandleCloseButton(_btn_continue);

            Title = "YOUR  PURCHASE  COULD  NOT  BE  COMPLETED";

            // Blanks the scene's own title field, so its text does not repeat the heading set
            // through Title.
            _tf_title.ChangeText(string.Empty);
            _tf_text.ChangeText("Go to your device Settings to enable In-app Purchases\n ");
            // Replaces the button label from the scene with a fixed caption.
            _btn_title.ChangeText("GOT IT");
        }

        private void Btn_continue_Up()
        {
            _btn_continue.StateMachine.SendEvent("up");
        }

        private System.Threading.Tasks.Task Btn_continue_Up_Async()
        {
            return SendEventAsync(_btn_continue, "up");
        }

        protected override void InitializeComponents()
        {
            this._tf_title = _rootNode.FindById<BitmapTextNode>("tf_title");
            this._tf_text = _rootNode.FindById<MultilineBitmapTextNode>("tf_text");
            // The button is looked up from the root, but its label and sound are looked up inside
            // the button. Both of those lookups depend on this one succeeding first.
            this._btn_continue = _rootNode.FindById<ButtonNode>("btn_continue");
            this._btn_title = this._btn_continue.FindById<BitmapTextNode>("btn_title");
            this._mc_sfxButtonSound = this._btn_continue.FindById<SoundNode>("mc_sfxButtonSound");

            base.InitializeComponents();
        }
    }
}
