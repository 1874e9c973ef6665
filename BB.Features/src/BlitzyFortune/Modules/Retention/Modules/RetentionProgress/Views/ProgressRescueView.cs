/*
 * Drives the rescue indicator through one state holder. The fill and break transitions are handed
 * out as actions for a caller to run, and the filled look can also be set directly.
 */
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.BlitzyFortune.Modules.Retention.Modules.RetentionProgress.Views
{
    internal class ProgressRescueView : UiControl, IProgressRescueView
    {
        private readonly IControlComponentHolder _progressRescueStates;

        public ProgressRescueView(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            // Looked up once here, and all three members act on this one holder, so the states
            // "fill", "break" and "static" must exist in it.
            _progressRescueStates =
                _rootNode.FindByIdAndVerify<IControlComponentHolder>("anim_states");
        }

        /// <summary>
        /// The action is only built here; the state changes when a caller runs it.
        /// </summary>
        public Monosyne.Actions.AbstractAction GetRefillAction() =>
            _progressRescueStates.GetActionToChangeStateAndWait("fill");

        public Monosyne.Actions.AbstractAction GetBreakAction() =>
            _progressRescueStates.GetActionToChangeStateAndWait("break");

        /// <summary>
        /// Switches state at once and returns nothing to wait on, unlike the two getters above.
        /// </summary>
        public void SetFilled() => _progressRescueStates.ToState("static");
    }
}
