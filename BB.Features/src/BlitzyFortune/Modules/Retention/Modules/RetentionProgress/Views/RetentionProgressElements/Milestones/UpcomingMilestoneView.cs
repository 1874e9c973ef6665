/*
 * The view for an upcoming milestone. It has separate state holders for the animation and for the
 * skin, so changing the skin does not disturb the animation state and the reverse, plus a day
 * label.
 */
using BB.Assets;
using BB.MonosyneExt;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using BB.MonosyneExt.Utils;
using Monosyne.Actions;

namespace BB.Features.BlitzyFortune.Modules.Retention.Modules.RetentionProgress.Views.RetentionProgressElements.Milestones
{
    internal class UpcomingMilestoneView : RetentionProgressElementView, IUpcomingMilestoneView
    {
        private readonly IControlComponentHolder _upcomingMilestoneStates;
        private readonly IControlComponentHolder _skinStates;
        private readonly AbstractTextRendererNode _milestoneDayNode;
        
        public UpcomingMilestoneView(ContainerNode rootNode, IHierarchicContentManager contentManager) 
            : base(rootNode, contentManager)
        {
            // The asset must contain the nodes "anim_states", "skin_states" and
            // "tf_milestone_value".
            _upcomingMilestoneStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("anim_states");
            _skinStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("skin_states");
            _milestoneDayNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_milestone_value");
        }

        /// <summary>
        /// The skin string is used directly as a state name on "skin_states", so every skin value
        /// needs a state of the same name in the asset.
        /// </summary>
        public void SetSkin(string skin)
        {
            StateUtils.ToState(_skinStates, skin);
        }

        public void SetMilestoneDay(int day)
        {
            _milestoneDayNode.SetText(day.ToString());
        }
        
        /// <summary>
        /// Returns the action for the "collect" state on the animation holder. It is not started
        /// here.
        /// </summary>
        public AbstractAction GetCollectAction()
        {
            return StateUtils.GetActionToChangeStateAndWait(_upcomingMilestoneStates, "collect");
        }
    }
}
