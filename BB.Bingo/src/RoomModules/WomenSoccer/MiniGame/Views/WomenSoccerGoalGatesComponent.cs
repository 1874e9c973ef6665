/*
 * Wraps the goal-gates area. It places the aim pointer through a progress bar, plays the pointer's
 * rebound state, the goal text and the gate boost look, and keeps the nodes the ball bounces
 * toward on a miss. Rebound targets are found once in the constructor by the ids hit_target_0
 * upward. Each call to SetSeparatorViews or SetValueTextViews destroys the old views before adding
 * the new ones.
 */
namespace BB.Bingo.RoomModules.WomenSoccer.MiniGame.Views
{
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;
    using Assets;
    using Monosyne.Components;
    using Monosyne.Scene.V3;
    using Monosyne.Scene.V3.Widgets;
    using Monosyne;
    using MonosyneExt;
    using MonosyneExt.Utils;
    using Utils;

    internal class WomenSoccerGoalGatesComponent : IWomenSoccerGoalGatesComponent
    {
        private readonly ContainerNode _separatorViewsPlaceHolder;
        private readonly ContainerNode _valueViewsPlaceHolder;

        private readonly ProgressBarNode _positionProgressBarNode;

        private readonly Monosyne.Scene.Components.IControlComponentHolder _pointerStates;
        private readonly Monosyne.Scene.Components.IControlComponentHolder _boostStates;

        private readonly Monosyne.Scene.Components.IControlComponentHolder _goalTextStates;

        /// <summary>
        /// Keys run from 0 to gateTargetsMaxAmount - 1 and are filled only in the constructor.
        /// </summary>
        private readonly IDictionary<int, AbstractNode> _reboundTargetNodes = new Dictionary<int, AbstractNode>();

        public WomenSoccerGoalGatesComponent(AbstractNode rootNode, int gateTargetsMaxAmount)
        {
            _separatorViewsPlaceHolder = rootNode.FindByIdAndVerify<ContainerNode>("separator_ph");
            _valueViewsPlaceHolder = rootNode.FindByIdAndVerify<ContainerNode>("sector_text_ph");

            _positionProgressBarNode = rootNode.FindByIdAndVerify<ProgressBarNode>("target");

            _pointerStates = rootNode.FindByIdAndVerify<Monosyne.Scene.Components.IControlComponentHolder>("target_ball");
            _boostStates = rootNode.FindByIdAndVerify<Monosyne.Scene.Components.IControlComponentHolder>("gates_boost");

            _goalTextStates = rootNode.FindByIdAndVerify<Monosyne.Scene.Components.IControlComponentHolder>("goal_container");

            // The same "target_ball" id as _pointerStates; this node is what the ball flies to on
            // a kick.
            TargetNode = rootNode.FindByIdAndVerify<AbstractNode>("target_ball");

            FramePulse = _pointerStates.FramePulse;

            // For example, gateTargetsMaxAmount 3 loads hit_target_0, hit_target_1 and
            // hit_target_2.
            for (var i = 0; i < gateTargetsMaxAmount; i++)
                _reboundTargetNodes[i] = rootNode.FindByIdAndVerify<AbstractNode>($"hit_target_{i}");
        }

        public AbstractNode TargetNode { get; }

        public IFramePulse FramePulse { get; }

        public void SetTargetPointerPosition(float aimProgress)
        {
            _positionProgressBarNode.Numeric.Value = aimProgress;
        }

        public void SetBallReboundState()
        {
            _pointerStates.ToState("rebound");
        }

        public Task ShowGoalTextAsync(CancellationToken token)
        {
            // The token is passed to the transition, so the goal text can be cut short.
            return _goalTextStates.ToStateAsync("show", token);
        }

        public AbstractNode GetBallReboundTarget(int targetNumber)
        {
            // A number outside 0 to gateTargetsMaxAmount - 1 throws KeyNotFoundException from the
            // dictionary.
            return _reboundTargetNodes[targetNumber];
        }

        public void ShowBoostState(bool isBoostActive)
        {
            _boostStates.ToState(isBoostActive ? "boost" : "no_boost");
        }

        public void SetSeparatorViews(IReadOnlyList<IWomenSoccerGoalGatesTargetSeparatorView> separatorViews)
        {
            // Old children are destroyed, not just detached, and new views are added in list
            // order.
            _separatorViewsPlaceHolder.RemoveAllChildren(ComponentRemoveMode.Destroy);
            separatorViews.ForEach(x => _separatorViewsPlaceHolder.AddChild(x));
        }

        public void SetValueTextViews(IReadOnlyList<IWomenSoccerGoalGatesTargetValueView> valueTextViews)
        {
            // The same replace rule applies to the value text views.
            _valueViewsPlaceHolder.RemoveAllChildren(ComponentRemoveMode.Destroy);
            valueTextViews.ForEach(x => _valueViewsPlaceHolder.AddChild(x));
        }
    }
}
