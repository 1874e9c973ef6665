/*
 * Moves a playable view's content node along Bezier movement parameters handled by the base
 * action. The view starts playing as the motion begins and is reset to its default state when the
 * motion ends.
 */
using BB.Assets;
using BB.Bingo.Common.Actions;
using BB.Bingo.Common.Views;
using Monosyne.Scene.V3;
using ContentSystem.Scenes;

namespace BB.Bingo.RoomModules.GemsCards.RoundProgressBar
{
    internal class GemsCardsItemCollectMoveAction : BezierMovementActionBase
    {

        private readonly IPlayableContentView _movedView;

        public GemsCardsItemCollectMoveAction(ContainerNode parentNode, IPlayableContentView movedView, MovementParams[] movementParams)
            : base(parentNode, movementParams)
        {
            _movedView = movedView;
            // The base action moves this content node, so the moved object is the view's own
            // content and not a copy.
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
            // The view is reset before the base finish runs, so it is already back in its default
            // state when the base completion steps happen.
            _movedView.Default();
            base.FinishAnimation();
        }
    }
}
