/*
 * Movement action that flies a node between two world points along a curved path in 500 ms. When
 * the flags are set, it applies scale coefficient 0.2 and rotation angle -90. MapParams turns the
 * points into a single movement segment, and the base class runs it.
 */
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Features.DiceMetaChallange.Minigame.Animations
{
    internal class RewardToPointMoveAction : DiceMetaChallange.Minigame.Common.BezierMovementActionBase
    {
        private const int RewardAnglenHole = -90;
        private const int TimeForRewardToReachHoleMs = 500;
        private const int NumberOfPartsToSplitFly = 5;

        public RewardToPointMoveAction(ContainerNode parentNode, ContainerNode movedNode,
            Vector2D from, Vector2D to, float curve = 0.2f, bool scale = true, bool rotate = true)
            : base(parentNode, MapParams(parentNode, from, to, scale, rotate, curve))
        {
            MovedObject = movedNode;
        }

        protected override AbstractNode MovedObject { get; }

        private static Common.RewardMovementParams[] MapParams(ContainerNode parentNode, Vector2D from, Vector2D to,
            bool scale, bool rotate, float curve)
        {
            // The path is from, midpoint, midpoint, to, with both inner points at one point
            // computed from curve. All four are converted into the parent's local space.
            var midPoint = Common.BezierMovementActionUtils.CalculateIntermidiatePoint(from, to, curve);
            var points = new[] { from, midPoint, midPoint, to };
            for (var i = 0; i < points.Length; i++)
            {
                points[i] = parentNode.CalculateWorldToLocal(points[i]);
            }

            return new[]
            {
                new Common.RewardMovementParams
                {
                    PathPoints = points,
                    DurationMs = TimeForRewardToReachHoleMs,
                    Scale = scale,
                    ScaleCoeff = RewardRatioInHole,
                    Rotate = rotate,
                    RotationAngle = RewardAnglenHole
                }
            };
        }

        /// <summary>
        /// Static, so it is initialized before any constructor calls MapParams, even though it is
        /// declared below it.
        /// </summary>
        private static readonly Vector2D RewardRatioInHole = new Vector2D(0.2f, 0.2f);
    }
}
