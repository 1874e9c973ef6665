/*
 * Shows a framed popup titled "Bonus Rescue!" with its close button hidden; a click on the
 * continue button closes it with Unit.Nothing as the result. InitializeComponents finds that
 * button and the sound node under it by id. The constructor body subscribes to the button straight
 * away, so that lookup must already have run during base construction, or the subscription
 * dereferences null.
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

namespace BB.Slots.Common.Flow.Modules.PickGame.Views
{
    [SceneResource("builtin/slots/popups/bonus_rescue", "scene.object")]
    public class PickGameRescuePopup : PopupWithFrame<Unit>, IPickGameRescuePopup
    {
        private ButtonNode _continue_btn;
        private SoundNode _mc_sfxButtonSound;

        public PickGameRescuePopup(ContainerNode rootNode, IHierarchicContentManager contentManager, IUiFactory uiFactory)
            : base(rootNode, contentManager, uiFactory)
        {
            _continue_btn.Clicked += Close;
            Title = "Bonus Rescue!";
            HideCloseButton();
        }

        private void Close()
        {
            DoClose(Unit.Nothing);
        }

        protected override void OnDispose()
        {
            // Detaches the handler subscribed in the constructor, so the button no longer holds a
            // reference to this popup after disposal.
            _continue_btn.Clicked -= Close;
            base.OnDispose();
        }

        private void Continue_btn_Up()
        {
            _continue_btn.StateMachine.SendEvent("up");
        }

        private System.Threading.Tasks.Task Continue_btn_Up_Async()
        {
            return this.SendEventAsync(_continue_btn, "up");
        }
        
        protected override void InitializeComponents()
        {
            _continue_btn = _rootNode.FindById<ButtonNode>("continue_btn");
            _mc_sfxButtonSound = _continue_btn.FindById<SoundNode>("mc_sfxButtonSound");
            base.InitializeComponents();
        }
    }
}
