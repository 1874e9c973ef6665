/*
 * Settings for one Bezier segment: path points, duration, and optional rotation and scaling over
 * that duration.
 */
using Monosyne;

namespace BB.Bingo.Common.Actions
{
    public class MovementParams
    {
        /// <summary>
        /// The Bezier actions read only the first four entries.
        /// </summary>
        public Vector2D[] PathPoints;
        
        public float DurationMs;
        
        public bool Rotate;
        
        public int RotationAngle;
        
        public bool Scale;
        
        public Vector2D ScaleCoeff;
    }
}
