/*
 * A purchase-success popup bound to the shared purchase-confirmation scene resource.
 * InitializeComponents resolves the scene nodes into fields. The constructor wires the continue
 * button to close the popup and sets the title. The Cost setter writes a dollar-prefixed price
 * into a text node. Closing with the continue button or the back button both give the bool result
 * true.
 */
using Monosyne.Fsm;
using Monosyne.Scene;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using BB.Assets;
using BB.Controllers;
using BB.Features.Views.Generic;
using BB.MonosyneExt;
using PackageAttributes;

namespace BB.Features.Payments.Views
{
    [SceneResource("builtin/features/popups/shared/purchase_confirmation", "success.object")]
    public class PaymentSuccessPopup : PopupWithFrame<bool>, IPaymentSuccessPopup
    {
        private ControlNode _success_purchase_popup;
        private ButtonNode _button_continue;
        private BitmapTextNode _num;
        private SoundNode _mc_sfxButtonSound;

        /// <summary>
        /// Write-only. The value is shown after a literal "$", so setting "4.99" displays "$4.99".
        /// _num must already be resolved.
        /// </summary>
        public string Cost
        {
            set => _num.SetText("$" + value);
        }

        public PaymentSuccessPopup(ContainerNode rootNode,
            Monosyne.Content.IHierarchicContentManager contentManager,
            IUiFactory uiFactory) : base(rootNode, contentManager, uiFactory)
        {
            // The constructor body relies on _button_continue already being set by
            // InitializeComponents. The second argument true is the close result for this button.
            HandleCloseButton(_button_continue, true);

            Title = "Success!";
        }
        
        /// <summary>
        /// Back closes with the same true result as the continue button, then returns the base
        /// CancelResult.
        /// </summary>
        protected override CancelResult OnBackButton()
        {
            DoClose(true);

            return CancelResult;
        }

        private void Button_continue_Up()
        {
            _button_continue.StateMachine.SendEvent("up");
        }

        /// <summary>
        /// Task-returning form of Button_continue_Up. It sends the same "up" event through
        /// SendEventAsync instead of calling the state machine directly.
        /// </summary>
        private System.Threading.Tasks.Task Button_continue_Up_Async()
        {
            return SendEventAsync(_button_continue, "up");
        }

        private void Button_continue_Up1()
        {
            _button_continue.StateMachine.SendEvent("up1");
        }

        private System.Threading.Tasks.Task Button_continue_Up1_Async()
        {
            return SendEventAsync(_button_continue, "up1");
        }

        protected override void InitializeComponents()
        {
            this._success_purchase_popup = _rootNode.FindById<ControlNode>("success_purchase_popup");
            // Each lookup searches inside the node found before it: button and number under the
            // popup container, and the sound under the button. The container must therefore be
            // found first.
            this._button_continue = this._success_purchase_popup.FindById<ButtonNode>("button_continue");
            this._num = this._success_purchase_popup.FindById<BitmapTextNode>("num");
            this._mc_sfxButtonSound = this._button_continue.FindById<SoundNode>("mc_sfxButtonSound");

            base.InitializeComponents();
        }
    }
}
