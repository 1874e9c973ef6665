/*
 * Cancel-button view bound to the cancel_btn scene resource. InitializeComponents finds the button
 * and its sound node by id before base initialization runs, and Button exposes the button to
 * callers. The private helpers send "up" or "dis" to the button's state machine, either directly
 * or through SendEventAsync, which returns a task.
 */
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using PackageAttributes;

namespace BB.Bingo.City.Preloader
{
    [SceneResource("builtin/bingo/bingo_game", "cancel_btn.object")]
    internal class CancelButtonView : UiControl, ICancelButtonView, IContentView, IDisposableOwner
    {
        private ButtonNode _cancel_btn;
        private SoundNode _mc_sfxButtonSound;

        public ButtonNode Button => _cancel_btn;

        public CancelButtonView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
        }

        private void Cancel_btn_Up()
        {
            // Sends the event straight to the button's state machine, without a task to await.
            _cancel_btn.StateMachine.SendEvent("up");
        }

        private System.Threading.Tasks.Task Cancel_btn_Up_Async()
        {
            return SendEventAsync(_cancel_btn, "up");
        }

        private void Cancel_btn_Dis()
        {
            _cancel_btn.StateMachine.SendEvent("dis");
        }

        private System.Threading.Tasks.Task Cancel_btn_Dis_Async()
        {
            return SendEventAsync(_cancel_btn, "dis");
        }

        protected override void InitializeComponents()
        {
            // Both lookups run before base.InitializeComponents, so the fields are set by the time
            // base initialization runs. The sound node is looked up inside the button, not from
            // the root.
            _cancel_btn = _rootNode.FindById<ButtonNode>("cancel_btn");
            _mc_sfxButtonSound = _cancel_btn.FindById<SoundNode>("mc_sfxButtonSound");
            base.InitializeComponents();
        }
    }
}
