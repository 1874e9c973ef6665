/*
 * Places a mod view's content at a world-space start point inside an animation node, plays one
 * action sequence that flies it to the target, then detaches it. The sequence runs in this order:
 * the view's start action, the OnFlyingStarted hook, the view's idle action, the movement,
 * OnFlyingEnded, the caller's completion callback, the view's complete action, and
 * OnSequenceCompleted. The three hook properties default to empty actions, so a caller may replace
 * any of them and leave the rest.
 */
using BB.Bingo.Common.Actions;
using BB.Bingo.Room.Common.Mods.ModViews;
using BB.MonosyneExt.Utils;
using System.Threading;
using System.Threading.Tasks;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Scene.V3;

namespace BB.Bingo.Room.Modules.Features.FlyAnimator
{
    internal class CommonItemFlyAnimator : IItemFlyAnimator
    {
        public AbstractAction OnFlyingStarted { get; set; } = new EmptyIntervalAction();

        public AbstractAction OnFlyingEnded { get; set; } = new EmptyIntervalAction();

        public AbstractAction OnSequenceCompleted { get; set; } = new EmptyIntervalAction();

        public async Task PlayFlyAnimationAsync(ContainerNode animationNode, IModFlyAnimView view, ItemFlyAnimationParameters flyAnimationParameters, CancellationToken token)
        {
            var viewContent = view.Content;
            // The start point is converted from world space to the node's local space, so the
            // content appears at FromPoint once it is added as a child.
            viewContent.TransformModel.Position = animationNode.CalculateWorldToLocal(flyAnimationParameters.FromPoint);
            animationNode.AddChild(viewContent);
            // The content is removed only after the whole sequence has run, including
            // OnSequenceCompleted.
            await ActionUtils.StartActionAsync(GetFlyItemAnimationSequence(animationNode, view, flyAnimationParameters), animationNode.GetFramePulse(), token);
            animationNode.RemoveChild(viewContent);
        }

        private static MovementParams GetBezierMovementParams(AbstractNode animationNode, ItemFlyAnimationParameters flyAnimationParameters)
        {
            // With the two inner control points equal to the endpoints, this four-point Bezier
            // path becomes a straight segment from FromPoint to ToPoint.
            var pathPoints = new[]
            {
                flyAnimationParameters.FromPoint,
                flyAnimationParameters.FromPoint, 
                flyAnimationParameters.ToPoint,
                flyAnimationParameters.ToPoint
            };

            for (var i = 0; i < pathPoints.Length; i++)
            {
                // Each point is mapped through the inverse of the node's own transform so the path
                // lies in the same local space as the start position.
                pathPoints[i] = animationNode.TransformModel.InvertTransformVector(pathPoints[i]);
            }

            // With Scale on, the content scales by MoveItemScale over the MoveItemDurationMs of
            // the move.
            return new MovementParams
            {
                PathPoints = pathPoints,
                DurationMs = flyAnimationParameters.MoveItemDurationMs,
                Scale = true,
                ScaleCoeff = flyAnimationParameters.MoveItemScale
            };
        }

        private Sequence GetFlyItemAnimationSequence(ContainerNode animationNode, IModFlyAnimView view, ItemFlyAnimationParameters flyAnimationParameters)
        {
            // The completion callback is wrapped in a lambda, so it is read and run only when the
            // sequence reaches it, after OnFlyingEnded.
            return new Sequence(
                view.StartAction,
                OnFlyingStarted,
                view.IdleAction,
                new BezierMovementAction(view.Content, GetBezierMovementParams(animationNode, flyAnimationParameters)),
                OnFlyingEnded,
                new FuncIntervalAction(() => flyAnimationParameters.FlyCompletedAction(), true),
                view.CompleteAction,
                OnSequenceCompleted);
        }
    }
}
