/*
 * Inventory popup view bound to the scene resource named in its attribute. It finds the scene
 * placeholder and close button by id, wires the close button through HandleCloseButton, and
 * exposes the placeholder so other content can be hosted inside the popup.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Infra;
using BB.MonosyneExt;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Fsm;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using PackageAttributes;

namespace BB.Features.Passport.Popups.Inventory.Views
{
    [SceneResource("external/features/passport/inventory", "main_scene.object")]
    public class PassportInventoryPopup : Popup<Unit>, IPassportInventoryPopup
    {
        private ControlNode _scene_ph;
        private ButtonNode _btn_close;

        public PassportInventoryPopup(ContainerNode rootNode, Monosyne.Content.IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            HandleCloseButton(_btn_close);
        }

        public ContainerNode Placeholder => _scene_ph;

        /// <summary>
        /// Sends the up event straight to the button's state machine; the async variant below goes
        /// through SendEventAsync so callers can await it.
        /// </summary>
        private void Btn_close_Up()
        {
            _btn_close.StateMachine.SendEvent("up");
        }

        private Task Btn_close_Up_Async()
        {
            return SendEventAsync(_btn_close, "up");
        }

        protected override void InitializeComponents()
        {
            _scene_ph = this._rootNode.FindById<Monosyne.Scene.V3.ControlNode>("scene_ph");
            _btn_close = this._rootNode.FindById<Monosyne.Scene.V3.Widgets.ButtonNode>("btn_close");
            base.InitializeComponents();
        }
    }
}
