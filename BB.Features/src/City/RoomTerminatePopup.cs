/*
 * Shows a popup with a text line and one continue button whose click closes it with
 * ErrorPopupResult.Close, and the close button is hidden. WithCity rewrites the text with the
 * given name, so WithCity("X") shows: Click "Rejoin" to continue playing X.
 */
using BB.Assets;
using BB.Features.Views.Generic;
using BB.Features.Postcard.Views;
using BB.MonosyneExt;
using ContentSystem.Scenes;
using System.Threading.Tasks;
using BB.Features.Utils;

namespace BB.Features.City
{
    using Monosyne.Components;
    using Monosyne.Content;
    using Monosyne.Fsm;
    using Monosyne.Scene.V3;
    using Monosyne.Scene.V3.Shapes;
    using Monosyne.Scene.V3.Widgets;
    using PackageAttributes;

    /// <summary>
    /// The <see cref="IRoomTerminatePopup"/> implementation
    /// </summary>
    [SceneResource("builtin/bingo/popups/room_terminate", ResourceNames.SceneObject)]
    public class RoomTerminatePopup : PopupWithFrame<ErrorPopupResult>, IRoomTerminatePopup
    {
        private const string TextFormat = "Click \"Rejoin\" to continue playing {0}";

        private MultilineBitmapTextNode _tf_text;
        private ButtonNode _btn_continue;
        private SoundNode _mc_sfxButtonSound;

        /// <summary>
        /// The body uses _btn_continue and _tf_text, which are assigned only in
        /// InitializeComponents, so that override must already have run by the time the base
        /// constructor finishes.
        /// </summary>
        public RoomTerminatePopup(ContainerNode rootNode, IHierarchicContentManager contentManager, IUiFactory uiFactory,
            IPopupKeyboardSettings keyboardSettings) : base(rootNode, contentManager, uiFactory)
        {
            Title = "HEY FRIEND!";

            _btn_continue.Clicked +=  () => DoClose(ErrorPopupResult.Close);
            // The Enter key is bound to the button only when the keyboard settings ask for it.
            _btn_continue.AddEnterKeyHandlerIf(keyboardSettings.HandleEnterKey);
            // Until WithCity is called, the template is shown with an empty city name.
            _tf_text.SetText(string.Format(TextFormat, string.Empty));

            HideCloseButton();
        }

        public IRoomTerminatePopup WithCity(string city)
        {
            _tf_text.SetText(string.Format(TextFormat, city));
            return this;
        }

        private void Btn_continue_Up() => _btn_continue.StateMachine.SendEvent("up");
        private Task Btn_continue_Up_Async() => SendEventAsync(_btn_continue, "up");

        /// <summary>
        /// The node fields are resolved before base.InitializeComponents runs.
        /// </summary>
        protected override void InitializeComponents()
        {
            _tf_text = _rootNode.FindById<MultilineBitmapTextNode>("tf_text");
            _btn_continue = _rootNode.FindById<ButtonNode>("btn_continue");
            _mc_sfxButtonSound = _btn_continue.FindById<SoundNode>("mc_sfxButtonSound");
            base.InitializeComponents();
        }
    }
}
