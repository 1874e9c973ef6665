/*
 * Flying piece of the progress bar increase animation. The root node itself serves as the state
 * holder for the flying and hide actions, and SetAngle rotates the tail child node.
 */
using BB.Assets;
using BB.MonosyneExt.Utils;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.Hammer.MiniGame.Views
{
    public class ProgressBarIncreaseAnimView : UiControl, IProgressBarIncreaseAnimView
    {
        private const string FlyingState = "flying";
        private const string HideState = "hide";
        private const string FlameNodeId = "tail_part";

        private readonly IControlComponentHolder _states;

        public ProgressBarIncreaseAnimView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            // The as-cast leaves this null if the root node is not an IControlComponentHolder, and
            // both actions depend on it.
            _states = rootNode as IControlComponentHolder;
        }


        public AbstractIntervalAction GetFlyingAction() => _states.ChangeStateAndWait(FlyingState);
        public AbstractIntervalAction GetHideAction() => _states.ChangeStateAndWait(HideState);

        /// <summary>
        /// The tail node is looked up on every call, and the double angle is narrowed to float.
        /// </summary>
        public void SetAngle(double angle)
            => _rootNode.FindById<ContainerNode>(FlameNodeId).TransformModel.Angle = (float)angle;
    }
}
