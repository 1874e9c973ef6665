/*
 * Popup view bound to the multiple_session scene resource. It has the title "HMM...", no close
 * button, and a reconnect button that closes the popup with Unit.Nothing. InitializeComponents
 * finds the text, button and sound nodes by id and then runs the base initialization.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Views.Generic;
using Monosyne;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using PackageAttributes;

namespace BB.Features.ErrorHandling.Views
{
    [SceneResource("builtin/features/popups/shared/multiple_session", "scene.object")]
    public class MultipleSessionsPopup : PopupWithFrame<Unit>, IMultipleSessionsPopup
    {
        private MultilineBitmapTextNode _tf_txt;
        private ButtonNode _reconnect_btn;
        private SoundNode _mc_sfxButtonSound;

        public MultipleSessionsPopup(ContainerNode rootNode, IHierarchicContentManager contentManager, IUiFactory uiFactory)
            : base(rootNode, contentManager, uiFactory)
        {
            Title = "HMM...";
            HideCloseButton();
            // This relies on InitializeComponents having already assigned _reconnect_btn when the
            // constructor body runs.
            _reconnect_btn.Clicked += () => DoClose(Unit.Nothing);
        }

        private void Reconnect_btn_Up()
        {
            _reconnect_btn.StateMachine.SendEvent("up");
        }

        private Task Reconnect_btn_Up_Async()
        {
            return SendEventAsync(_reconnect_btn, "up");
        }

        protected override void InitializeComponents()
        {
            _tf_txt = _rootNode.FindById<MultilineBitmapTextNode>("tf_txt");
            _reconnect_btn = _rootNode.FindById<ButtonNode>("reconnect_btn");
            // The sound node is looked up under the button, not under the root node.
            _mc_sfxButtonSound = _reconnect_btn.FindById<SoundNode>("mc_sfxButtonSound");
            base.InitializeComponents();
        }
    }
}
