/*
 * Popup built from a built-in scene resource. Its "button_sweet" button is found by id during
 * component initialization, then set up in the constructor to close the popup and, when the
 * keyboard settings allow it, to respond to the Enter key.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Utils;
using BB.MonosyneExt;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using PackageAttributes;

namespace BB.Features.Subscriptions.Elite.Views
{
    [SceneResource("builtin/features/popups/shared/elite_welcome", "scene.object")]
    public class EliteWelcomePopup : Popup<Unit>, IEliteWelcomePopup
    {
        private ButtonNode _button_sweet;

        public EliteWelcomePopup(ContainerNode rootNode, IHierarchicContentManager contentManager, IPopupKeyboardSettings keyboardSettings) : base(rootNode, contentManager)
        {
            HandleCloseButton(_button_sweet);
            // The Enter handler is added only when HandleEnterKey is true.
            _button_sweet.AddEnterKeyHandlerIf(keyboardSettings.HandleEnterKey);
        }

        /// <summary>
        /// Sends the "up" event straight to the button's state machine, while the async variant
        /// below goes through SendEventAsync.
        /// </summary>
        private void Button_sweet_Up() =>
            _button_sweet.StateMachine.SendEvent("up");

        private Task Button_sweet_Up_Async() =>
            this.SendEventAsync(_button_sweet, "up");

        protected override void InitializeComponents()
        {
            // The button is looked up before the base initialization runs.
            _button_sweet = _rootNode.FindById<ButtonNode>("button_sweet");
            base.InitializeComponents();
        }
    }
}
