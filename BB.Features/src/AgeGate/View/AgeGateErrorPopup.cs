/*
 * Age verification error popup whose way out is its exit button: the frame's close button is
 * hidden and the exit button is handed to the base close handling. Callers set the message and
 * button text through chainable methods. _btn_exit is assigned only in InitializeComponents, so
 * the constructor body relies on the base constructor having already run it.
 */
using System.Threading.Tasks;
using BB.Assets;
using Monosyne;
using Monosyne.Scene.V3;
using BB.Controllers;
using BB.Features.Views.Generic;
using BB.MonosyneExt;
using BB.Features.Utils;
using BB.UI;
using Monosyne.Content;
using Monosyne.Scene.V3.Widgets;
using ContentSystem;
using Monosyne.Tools;
using Monosyne.Utils;
using PackageAttributes;

namespace BB.Features.AgeGate.View
{
    [SceneResource("builtin/features/popups/shared/age_gate_exit", "scene.object")]
    public class AgeGateErrorPopup : PopupWithFrame<Unit>, IAgeGateErrorPopup
    {
        public AgeGateErrorPopup(ContainerNode rootNode, IHierarchicContentManager contentManager, IUiFactory uiFactory, IPopupKeyboardSettings keyboardSettings) : base(rootNode, contentManager, uiFactory)
        {
            Title = "AGE VERIFICATION";
            HideCloseButton();

            // Sends "up" to the exit button's state machine before any handlers are attached.
            Btn_exit_Up();

            HandleCloseButton(_btn_exit);

            // Enter activates the exit button only when the keyboard settings enable it.
            _btn_exit.AddEnterKeyHandlerIf(keyboardSettings.HandleEnterKey);
        }

        /// <summary>
        /// Returns the popup itself so both text setters can be chained in one expression.
        /// </summary>
        public IAgeGateErrorPopup WithMessage(string text)
        {
            _message_txt.FitText(text);
            return this;
        }

        public IAgeGateErrorPopup WithButtonText(string text)
        {
            _btn_txt.SetText(text);
            return this;
        }

        private void Btn_exit_Disabled()
        {
            _btn_exit.StateMachine.SendEvent("disabled");
        }

        private Task Btn_exit_Disabled_Async()
        {
            return SendEventAsync(_btn_exit, "disabled");
        }

        private void Btn_exit_Up()
        {
            _btn_exit.StateMachine.SendEvent("up");
        }

        private Task Btn_exit_Up_Async()
        {
            return SendEventAsync(_btn_exit, "up");
        }

        /// <summary>
        /// Ids must match nodes in the scene resource named in the attribute. The button text and
        /// sound are searched under the exit button, and the base initialization runs only after
        /// all fields are set.
        /// </summary>
        protected override void InitializeComponents()
        {
            _popup_InnerBox_Large_Blue = _rootNode.FindById<NinePatchNode>("Popup_InnerBox_Large_Blue");
            _popup_InnerBox_Large_ContentBox_White = _rootNode.FindById<NinePatchNode>("Popup_InnerBox_Large_ContentBox_White");
            _btn_exit = _rootNode.FindById<ButtonNode>("btn_exit");
            _message_txt = _rootNode.FindById<MultilineTtfTextNode>("message_txt");
            _btn_txt = _btn_exit.FindById<BitmapTextNode>("btn_txt");
            _mc_sfxButtonSound = _btn_exit.FindById<SoundNode>("mc_sfxButtonSound");
            base.InitializeComponents();
        }

        private NinePatchNode _popup_InnerBox_Large_Blue;
        private NinePatchNode _popup_InnerBox_Large_ContentBox_White;
        private ButtonNode _btn_exit;
        private MultilineTtfTextNode _message_txt;
        private BitmapTextNode _btn_txt;
        private SoundNode _mc_sfxButtonSound;
    }
}
