using BB.Bingo.Common.Actions;
using BB.Bingo.RoomModules.Trivia.MiniGame.Views;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.Trivia.Common
{
    /// <summary>
    /// Flies one reward view along its bezier path inside the given node: the view is added there
    /// and plays its fly animation while it moves, and stops it when it lands.
    /// </summary>
    internal class TriviaRewardFlyAction : BezierMovementAction
    {
        private readonly ITriviaFlyRewardView _view;
        private readonly ContainerNode _container;

        public TriviaRewardFlyAction(ITriviaFlyRewardView view, ContainerNode container, MovementParams movementParams)
            : base(view.Content, new[] { movementParams })
        {
            _view = view;
            _container = container;
        }

        public override void Begin()
        {
            _container.AddChild(_view.Content);
            _view.StartFlyAnimation();
            base.Begin();
        }

        public override void End()
        {
            base.End();
            _view.StopFlyAnimation();
        }
    }
}
