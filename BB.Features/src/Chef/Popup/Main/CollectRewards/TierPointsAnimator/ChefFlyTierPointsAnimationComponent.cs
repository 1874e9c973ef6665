/*
 * Flies a tier-points view from a source node to the tier button's center along a curved path. The
 * tiers button component prepares its button on the fly canvas, then calls back into the closure
 * built here. That closure places the view, moves it along a quadratic Bézier curve, and steps its
 * states through start, fly and end. The view is removed as re-attachable, so it can fly again.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Components;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Main.CollectRewards.TierPointsAnimator
{
    internal class ChefFlyTierPointsAnimationComponent : IChefFlyTierPointsAnimationComponent
    {
        private readonly IChefTiersButtonAnimationComponent _tiersButtonAnimationComponent;

        public ChefFlyTierPointsAnimationComponent(ContainerNode rootNode,
            Func<ContainerNode, IChefTiersButtonAnimationComponent> tiersButtonAnimationComponentFactory)
        {
            _tiersButtonAnimationComponent = tiersButtonAnimationComponentFactory.Invoke(rootNode);
        }

        public Task PlayFlyAnimationAsync(IContentView tierPointsView, ContainerNode fromNode,
            IViewContext viewContext)
        {
            ContainerNode toNode = _tiersButtonAnimationComponent.FlyTierPointsDestinationNode;
            ContainerNode content = tierPointsView.Content;
            IControlComponentHolder states = content.FindById<IControlComponentHolder>("points_fly");
            // The fly state's duration becomes the move duration, so the path ends when the fly
            // state does.
            float animationDuration = StateUtils.FindStateDuration(states, "fly");

            StateUtils.ToState(states, "empty");

            return _tiersButtonAnimationComponent.PlayFlyTierPointsAsync(
                async flyCanvas =>
                {
                    // Each point is the node's position in the canvas plus its bounding-rect
                    // midpoint, i.e. the node's center in canvas space.
                    Vector2D start = fromNode.CalculateRelativePosition(flyCanvas) + fromNode.BoundingRect.GetMidpoint();
                    Vector2D end = toNode.CalculateRelativePosition(flyCanvas) + toNode.BoundingRect.GetMidpoint();
                    Vector2D middle = CalculateMiddlePosition(start, end);

                    QuadraticBezierMoveAction moveAction =
                        new QuadraticBezierMoveAction(content, animationDuration, start, middle, end);

                    // Position and draw order are set before the view is added, so it never
                    // appears at a stale spot or behind other canvas children.
                    content.TransformModel.Position = start;
                    content.DrawOrder = int.MaxValue;
                    flyCanvas.AddChild(tierPointsView);
                    try
                    {
                        await states.ToStateAsync("start");
                        await Task.WhenAll(
                            states.ToStateAsync("fly"),
                            moveAction.StartActionAsync(flyCanvas.GetFramePulse()));
                        await states.ToStateAsync("end");
                    }
                    finally
                    {
                        flyCanvas.RemoveChild(tierPointsView,
                            ComponentRemoveMode.ReAttachable);
                    }
                },
                viewContext
            );
        }

        /// <summary>
        /// The control point is the segment midpoint pushed along the unit perpendicular (Y, -X) by
        /// a quarter of the distance. From (0, 0) to (100, 0), the perpendicular is (0, -1) and the
        /// result is (50, -25).
        /// </summary>
        private static Vector2D CalculateMiddlePosition(Vector2D fromPosition, Vector2D toPosition)
        {
            Vector2D Perpendicular()
            {
                Vector2D direction = toPosition - fromPosition;
                Vector2D.Normalize(ref direction, ref direction);

                return new Vector2D(direction.Y, -direction.X);
            }

            Vector2D distance = fromPosition - toPosition;
            return (fromPosition + toPosition) * 0.5f +
                   Perpendicular() * (Vector2D.Length(ref distance) / 4);
        }
    }
}
