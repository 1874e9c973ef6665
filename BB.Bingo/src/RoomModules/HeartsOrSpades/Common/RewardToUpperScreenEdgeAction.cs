/*
 * Animates a node from a given world point up to the screen's top edge along a Bezier path leaning
 * 30 degrees from vertical. The static MapParams builds the path and duration before the base
 * constructor runs, because instance state can't be used at that point; the moved node is stored
 * afterwards for the base class.
 */
using System;
using JetBrains.Annotations;

using BB.Bingo.Common.Actions;
using BB.Bingo.Common.Utils;
using Monosyne.Scene.V3;
using Vector2D = Monosyne.Vector2D;

namespace BB.Bingo.RoomModules.HeartsOrSpades.Common
{
    /// <summary>
    /// The action that moves specified object from specified position by bezier-curve to
    /// upper screen edge. Flight angle is constant (30 from normal)
    /// </summary>
    internal class RewardToUpperScreenEdgeAction : BezierMovementActionBase
    {
        private const double RewardSpeedPxPerMs = .9;

        private const double FlyAngleInDegrees = 30;
        private const double FlyAngleInRadians = FlyAngleInDegrees * (Math.PI / 180);
        private const float PartOfFlyingWayOfExtremum = 0.2f;

        public RewardToUpperScreenEdgeAction([NotNull] ContainerNode parentNode,
                                             [NotNull] AbstractNode movedNode,
                                             Vector2D from) :
            base(parentNode, MapParams(parentNode, from))
        {
            MovedObject = movedNode;
        }

        protected override AbstractNode MovedObject { get; }

        private static MovementParams[] MapParams(ContainerNode parentNode, Vector2D from)
        {
            var finalPoint = CalculateFinalPoint(from);
            var intermidiatePoint = BezierMovementActionUtils.CalculateIntermidiatePoint(from, finalPoint, PartOfFlyingWayOfExtremum);

            // Four points with both middle ones at the same intermediate point, computed in world
            // space and then converted into the parent's local space.
            var points = new[]
            {
                from,
                intermidiatePoint,
                intermidiatePoint,
                finalPoint
            };

            for (var i = 0; i < points.Length; ++i)
            {
                points[i] = parentNode.CalculateWorldToLocal(points[i]);
            }

            return new[]
            {
                new MovementParams
                {
                    PathPoints = points,
                    DurationMs = (int)(Vector2D.Distance(from, finalPoint) / RewardSpeedPxPerMs)
                }
            };
        }

        private static Vector2D CalculateFinalPoint(Vector2D from)
        {
            // The horizontal shift is y times tan 30°, about 0.577y, so the path leans left and
            // ends at y = 0.
            var dx = from.Y * (float) Math.Tan(FlyAngleInRadians);
            return new Vector2D(from.X - dx, 0);
        }
    }
}
