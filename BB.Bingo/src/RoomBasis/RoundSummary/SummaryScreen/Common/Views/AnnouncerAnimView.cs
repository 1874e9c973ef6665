/*
 * View over the announcer_anim scene that holds another content view in its item placeholder and
 * plays show, static and hide animations. The scene is bound through the SceneResource attribute,
 * and InitializeComponents looks up the animation control and its item_ph child. The public
 * animation methods send the matching event to that control's state machine and return the task
 * from SendEventAsync.
 */
using System.Threading.Tasks;
using BB.Assets;
using PackageAttributes;
using Monosyne.Fsm;
using Monosyne.Scene.V3;
using Monosyne.Content;

namespace BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views
{
    [SceneResourceAttribute("builtin/bingo/round_summary", "announcer_anim.object")]
    internal class AnnouncerAnimView : UiControl, IAnnouncerAnimView
    {
        private ControlNode _announcer_anim;
        private ContainerNode _item_ph;
        
        public AnnouncerAnimView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager) {}
        
        /// <summary>
        /// Copies the wrapped view's current position and the placeholder's bounding rect before
        /// moving the view into item_ph. It needs InitializeComponents to have run first, because
        /// _item_ph is set there.
        /// </summary>
        public void Wrap(IContentView view)
        {
            Content.TransformModel.Position = view.Content.TransformModel.Position;
            Content.BoundingRect = _item_ph.BoundingRect;
            _item_ph.AddChild(view);
        }

        public Task ShowAnimationAsync()
        {
            return Announcer_anim_Show_Async();
        }
        
        public Task StaticAnimationAsync()
        {
            return Announcer_anim_Static_Async();
        }
        
        public Task HideAnimationAsync()
        {
            return Announcer_anim_Hide_Async();
        }

        private void Announcer_anim_Static()
        {
            _announcer_anim.StateMachine.SendEvent("static");
        }

        private Task Announcer_anim_Static_Async()
        {
            return SendEventAsync(_announcer_anim, "static");
        }

        private void Announcer_anim_Show()
        {
            _announcer_anim.StateMachine.SendEvent("show");
        }

        private Task Announcer_anim_Show_Async()
        {
            return SendEventAsync(_announcer_anim, "show");
        }

        private void Announcer_anim_Hide()
        {
            _announcer_anim.StateMachine.SendEvent("hide");
        }

        private Task Announcer_anim_Hide_Async()
        {
            return SendEventAsync(_announcer_anim, "hide");
        }
        
        protected override void InitializeComponents()
        {
            // item_ph is searched for only under announcer_anim, so announcer_anim must be found
            // first. Both lookups run before the base initialization.
            _announcer_anim = _rootNode.FindById<ControlNode>("announcer_anim");
            _item_ph = _announcer_anim.FindById<ContainerNode>("item_ph");
            base.InitializeComponents();
        }
    }
}
