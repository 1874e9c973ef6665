/*
 * One Bezier movement segment: four path points, a duration, and optional rotation and scaling.
 */
using Monosyne;

namespace BB.Features.DiceMetaChallange.Minigame.Common
{
    public class RewardMovementParams
    {
        public Vector2D[] PathPoints;
        public int DurationMs;
        public bool Rotate;
        public int RotationAngle;
        public bool Scale;
        public Vector2D ScaleCoeff;
    }
}
