/*
 * A scene-backed popup with a single exchange button and no result value (Unit). The constructor
 * registers that button as the close button, and InitializeComponents binds it together with its
 * title text and sound container from the scene.
 */
using BB.Assets;
using BB.Controllers;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using PackageAttributes;
using System.Threading.Tasks;
using static Monosyne.Fsm.BaseStateExtension;

namespace BB.Features.Inventory.Popups.Collections.Views
{
    [SceneResource("builtin/features/popups/shared/duplicate_collection_item_convert", "duplicate_collection_item_convert.object")]
    public class BlitzyTreasureConvertDuplicatesPopup : Popup<Unit>, IBlitzyTreasureConvertDuplicatesPopup
    {
        private ButtonNode _btn_exchange;
        private BitmapTextNode _btn_title;
        private ContainerNode _mc_sfxButtonSound;

        public BlitzyTreasureConvertDuplicatesPopup(ContainerNode rootNode, IHierarchicContentManager contentManager): base(rootNode, contentManager)
        {
            HandleCloseButton(rootNode.FindById<ButtonNode>("btn_exchange"));
        }

        /// <summary>
        /// Back presses report CancelResult.None, which leaves the exchange button given to
        /// HandleCloseButton as the intended way out.
        /// </summary>
        protected override CancelResult OnBackButton()
        {
            return CancelResult.None;
        }

        /// <summary>
        /// Both send the scene's "up" event to the button's state machine, either at once or
        /// awaitable through SendEventAsync.
        /// </summary>
        private void Btn_exchange_Up() { _btn_exchange.StateMachine.SendEvent("up"); }
        private Task Btn_exchange_Up_Async() => SendEventAsync(_btn_exchange, "up");

        protected override void InitializeComponents()
        {
            _btn_exchange = _rootNode.FindById<ButtonNode>("btn_exchange");
            // The title and sound nodes are searched under the exchange button, not the root, so
            // they must be its descendants in the scene.
            _btn_title = _btn_exchange.FindById<BitmapTextNode>("btn_title");
            _mc_sfxButtonSound = _btn_exchange.FindById<ContainerNode>("mc_sfxButtonSound");
            base.InitializeComponents();
        }
    }
}
