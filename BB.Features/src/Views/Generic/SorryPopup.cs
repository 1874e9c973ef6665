/*
 * Shows a titled message in the shared popup frame, with one continue button that closes it with
 * Unit.Nothing. The constructor hides the frame close button and hands the continue button to the
 * base close handling. Depending on the keyboard settings, it also lets the enter key press that
 * button. Callers fill in the frame title, the subtitle, the message and the button label through
 * the setters. WithCloseButton shows the frame's close button again.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Scene.V3.Widgets.Attributes;
using Monosyne.Tasks;
using PackageAttributes;

namespace BB.Features.Views.Generic
{
    [SceneResource("builtin/features/popups/shared/incentives", "scene.object")]
    public class SorryPopup : PopupWithFrame<Unit>, ISorryPopup
    {
        private BitmapTextNode _tf_title;
        private MultilineBitmapTextNode _tf_text;
        private ButtonNode _btn_continue;
        private BitmapTextNode _btn_title;
        private SoundNode _mc_sfxButtonSound;

        public SorryPopup(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager,
            IUiFactory uiFactory,
            IPopupKeyboardSettings keyboardSettings) : base(rootNode, contentManager, uiFactory)
        {
            HideCloseButton();
            HandleCloseButton(_btn_continue, Unit.Nothing);
            _btn_continue.AddEnterKeyHandlerIf(keyboardSettings.HandleEnterKey);
        }

        public void SetMessage(string message) => _tf_text.ChangeText(message);

        /// <summary>
        /// Title sets the frame's title view, while SetSubTitle writes to tf_title inside this
        /// popup's own content.
        /// </summary>
        public void SetTitle(string title) => Title = title;

        public void SetSubTitle(string text) => _tf_title.ChangeText(text);

        public void SetButtonText(string text) => _btn_title.ChangeText(text);

        /// <summary>
        /// Through ShowCloseButton this also turns back-button handling on again.
        /// </summary>
        public void WithCloseButton() => ShowCloseButton();

        private void Btn_continue_Up() => _btn_continue.StateMachine.SendEvent("up");

        private Task Btn_continue_Up_Async() => SendEventAsync(_btn_continue, "up");

        protected override void InitializeComponents()
        {
            _tf_title = _rootNode.FindById<BitmapTextNode>("tf_title");
            _tf_text = _rootNode.FindById<MultilineBitmapTextNode>("tf_text");
            _btn_continue = _rootNode.FindById<ButtonNode>("btn_continue");
            _btn_title = _btn_continue.FindById<BitmapTextNode>("btn_title");
            _mc_sfxButtonSound = _btn_continue.FindById<SoundNode>("mc_sfxButtonSound");
            base.InitializeComponents();
        }
    }
}
