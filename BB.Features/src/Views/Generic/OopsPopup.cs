/*
 * Shows a configurable error message in the shared popup frame, with a single try-again button
 * that closes it with Unit.Nothing. Callers set it up by chaining the With* methods, and each of
 * these changes one part of the scene and returns the same popup. Enter-key support on the
 * try-again button depends on the keyboard settings. InitializeComponents resolves the nodes by
 * id. The helper pairs send named state events to the try-again button, its label container and
 * the support button.
 */
using System.Threading.Tasks;
using Monosyne;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Layout;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Scene.V3.Widgets.Attributes;
using Monosyne.Tasks;
using PackageAttributes;
using BB.Assets;
using BB.Controllers;
using BB.Features.Communication.StaticData;
using BB.Features.Utils;
using BB.MonosyneExt;

namespace BB.Features.Views.Generic
{
    [SceneResource("builtin/features/popups/shared/oops", "scene.object")]
    public class OopsPopup : PopupWithFrame<Unit>, IOopsPopup
    {
        private MultilineBitmapTextNode _error_txt;
        private ButtonNode _try_again_bbtn;
        private ButtonNode _support_bbtn;
        private ControlNode _mcBlitzy;
        private ControlNode _text_cont;
        private BitmapTextNode _btn_txt;
        private SoundNode _try_again_bbtn_mc_sfxButtonSound;
        private ContainerNode _support_bbtn_mc_sfxButtonSound;

        public OopsPopup(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager,
            IUiFactory uiFactory,
            IPopupKeyboardSettings keyboardSettings) : base(rootNode, contentManager, uiFactory)
        {
            // Closes the popup with Unit.Nothing, since this popup's result type carries no value.
            _try_again_bbtn.Clicked += () => DoClose(Unit.Nothing);
            // Passes the keyboard setting through, so enter-key support depends on configuration
            // rather than being always on.
            _try_again_bbtn.AddEnterKeyHandlerIf(keyboardSettings.HandleEnterKey);
        }

        public IOopsPopup WithConfiguration(bool hideCloseButton)
        {
            // Passing false leaves the close button as it is; this method never shows a hidden
            // one.
            if (hideCloseButton)
            {
                HideCloseButton();
            }

            return this;
        }

        public IOopsPopup WithTitle(string title)
        {
            Title = title;
            return this;
        }

        public IOopsPopup WithMessage(string text)
        {
            _error_txt.SetText(text);
            return this;
        }

        public IOopsPopup WithButtonText(string button)
        {
            // The text goes to the label container inside the try-again button, not to the support
            // button's btn_txt.
            BB.MonosyneExt.Utils.NodeUtils.ChangeText(_text_cont, button);

            return this;
        }

        private void Try_again_bbtn_Up()
        {
            _try_again_bbtn.StateMachine.SendEvent("up");
        }

        private Task Try_again_bbtn_Up_Async()
        {
            return SendEventAsync(_try_again_bbtn, "up");
        }

        /// <summary>
        /// These events switch the try-again label container between its try_again and continue
        /// states.
        /// </summary>
        private void Text_cont_TryAgain()
        {
            _text_cont.StateMachine.SendEvent("try_again");
        }

        private Task Text_cont_TryAgain_Async()
        {
            return SendEventAsync(_text_cont, "try_again");
        }

        private void Text_cont_Continue()
        {
            _text_cont.StateMachine.SendEvent("continue");
        }

        private Task Text_cont_Continue_Async()
        {
            return SendEventAsync(_text_cont, "continue");
        }

        private void Support_bbtn_Hide()
        {
            _support_bbtn.StateMachine.SendEvent("hide");
        }

        private Task Support_bbtn_Hide_Async()
        {
            return SendEventAsync(_support_bbtn, "hide");
        }

        private void Support_bbtn_Up()
        {
            _support_bbtn.StateMachine.SendEvent("up");
        }

        private Task Support_bbtn_Up_Async()
        {
            return SendEventAsync(_support_bbtn, "up");
        }

        protected override void InitializeComponents()
        {
            _error_txt = _rootNode.FindById<MultilineBitmapTextNode>("error_txt");
            _try_again_bbtn = _rootNode.FindById<ButtonNode>("try_again_bbtn");
            _support_bbtn = _rootNode.FindById<ButtonNode>("support_bbtn");
            _mcBlitzy = _rootNode.FindById<ControlNode>("mcBlitzy");
            // text_cont is searched under the try-again button and btn_txt under the support
            // button, so each label belongs to its own button.
            _text_cont = _try_again_bbtn.FindById<ControlNode>("text_cont");
            _btn_txt = _support_bbtn.FindById<BitmapTextNode>("btn_txt");
            _try_again_bbtn_mc_sfxButtonSound = _try_again_bbtn.FindById<SoundNode>("mc_sfxButtonSound");
            _support_bbtn_mc_sfxButtonSound = _support_bbtn.FindById<ContainerNode>("mc_sfxButtonSound");
            base.InitializeComponents();
        }
    }
}
