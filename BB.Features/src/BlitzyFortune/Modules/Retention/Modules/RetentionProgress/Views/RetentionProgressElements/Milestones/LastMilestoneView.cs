/*
 * The view for the final milestone: a day-number label and a state holder that plays its collect
 * state, on top of the progress bar from the base element view.
 */
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Actions;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.BlitzyFortune.Modules.Retention.Modules.RetentionProgress.Views.RetentionProgressElements.Milestones
{
    internal class LastMilestoneView : RetentionProgressElementView, ILastMilestoneView
    {
        private readonly AbstractTextRendererNode _milestoneDayNode;
        private readonly IControlComponentHolder _lastMilestoneStates;

        /// <summary>
        /// Looks up both nodes once, by id, in the loaded object. The asset must contain
        /// "tf_milestone_value" and "anim_states".
        /// </summary>
        public LastMilestoneView(ContainerNode rootNode, IHierarchicContentManager contentManager) 
            : base(rootNode, contentManager)
        {
            _milestoneDayNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_milestone_value");
            _lastMilestoneStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("anim_states");
        }

        /// <summary>
        /// Writes the day with ToString, so 7 shows as "7".
        /// </summary>
        public void SetMilestoneDay(int day)
        {
            _milestoneDayNode.SetText(day.ToString());
        }

        /// <summary>
        /// Returns the action for moving to the "collect" state instead of running it, so the
        /// caller decides when it plays.
        /// </summary>
        public AbstractAction GetCollectAction()
        {
            return StateUtils.GetActionToChangeStateAndWait(_lastMilestoneStates, "collect");
        }
    }
}
