/*
 * The view for a passed milestone. It switches the milestone between a hidden state and a shown
 * state and supplies the action that animates it in.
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
    internal class PassedMilestoneView : RetentionProgressElementView, IPassedMilestoneView
    {
        private readonly IControlComponentHolder _passedMilestonesStates;

        public PassedMilestoneView(ContainerNode rootNode, IHierarchicContentManager contentManager) 
            : base(rootNode, contentManager)
        {
            _passedMilestonesStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("anim_states");
        }

        /// <summary>
        /// Jumps to a state without animating: "static" when visible and "default" when hidden.
        /// GetShowAction is the animated alternative.
        /// </summary>
        public void SetVisibility(bool visible)
        {
            StateUtils.ToState(_passedMilestonesStates, visible ? "static" : "default");
        }

        /// <summary>
        /// Built from the same "anim_states" holder, so it switches the same states that
        /// SetVisibility jumps between.
        /// </summary>
        public AbstractAction GetShowAction()
        {
            return StateUtils.GetActionToChangeStateAndWait(_passedMilestonesStates, "show");
        }
    }
}
