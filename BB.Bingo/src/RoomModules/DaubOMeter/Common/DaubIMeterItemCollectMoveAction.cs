/*
 * Moves a pooled playable view along a Bezier path. The view starts playing when the movement
 * starts and is put back to its default state when the movement finishes.
 */
namespace BB.Bingo.RoomModules.DaubOMeter.Common
{
    using BB.Bingo.Common.Actions;
    using BB.Bingo.Common.Views;

    using Monosyne.Scene.V3;

    internal class DaubIMeterItemCollectMoveAction : BezierMovementActionBase
    {
        private readonly IPlayableContentView _movedView;

        public DaubIMeterItemCollectMoveAction(ContainerNode parentNode, IPlayableContentView movedView, MovementParams[] movementParams)
            : base(parentNode, movementParams)
        {
            _movedView = movedView;
            // The base class moves the view's content node.
            MovedObject = movedView.Content;
        }

        protected override AbstractNode MovedObject { get; }

        protected override void StartAnimation()
        {
            base.StartAnimation();
            _movedView.Play();
        }

        protected override void FinishAnimation()
        {
            // The reset happens before base finishing because the animator returns this view to
            // its pool right after the movement task ends.
            _movedView.Default();
            base.FinishAnimation();
        }
    }
}
