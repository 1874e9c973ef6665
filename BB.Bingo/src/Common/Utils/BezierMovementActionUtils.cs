using System;
using Monosyne;

namespace BB.Bingo.Common.Utils
{
    public static class BezierMovementActionUtils
    {
        /// <summary>
        /// Gives a control point a fraction of the way from start to end, pushed sideways by the
        /// same length. Example: from (0,0) to (100,0) with 0.5 gives (50,-50).
        /// </summary>
        public static Vector2D CalculateIntermidiatePoint(Vector2D from, Vector2D to, float percentageOfWayToBeCurveExtremum)
        {
            var totalDistance = new Vector2D(to.X - from.X, to.Y - from.Y);
            var distance = new Vector2D(totalDistance.X * percentageOfWayToBeCurveExtremum, totalDistance.Y * percentageOfWayToBeCurveExtremum);
            // The X offset always points towards negative Y, so the bend keeps to one side
            // whatever the direction of travel.
            var normal = new Vector2D(distance.X < 0 && distance.Y > 0 ? -distance.Y : distance.Y, -Math.Abs(distance.X));
            var pointDistance = new Vector2D(distance.X + normal.X, distance.Y + normal.Y);

            return new Vector2D(pointDistance.X + from.X, pointDistance.Y + from.Y);
        }

        /// <summary>
        /// Calculates point for cuved movement using trigonometric formulas.
        /// </summary>
        /// <param name="from">From cordinates.</param>
        /// <param name="to">To cordinates.</param>
        /// <param name="angleOfDeviationFromStraightMotionDegrees">
        /// Indicates hor much object will deviate from straight vector line between start and finish.
        /// Measured in degrees, from -360 to 360.
        /// </param>
        /// <param name="percentageOfWayToBeCurved">Indicates how far a point is in the progress of movement from 0 to 100.</param>
        public static Vector2D CalculateCurvedMovementIntermediatePoint(
            Vector2D from,
            Vector2D to,
            int angleOfDeviationFromStraightMotionDegrees,
            int percentageOfWayToBeCurved)
        {
            if (angleOfDeviationFromStraightMotionDegrees > 360 || angleOfDeviationFromStraightMotionDegrees < -360)
            {
                throw new ArgumentException("AngleOfDeviationFromStraightMotion must be from -360 to 360.");
            }

            if (percentageOfWayToBeCurved < 0 || percentageOfWayToBeCurved > 100)
            {
                throw new ArgumentException("PercentageOfWayToBeCurve must be from 0 to 100.");
            }
            
            // Y is flipped so that positive angles follow the usual mathematical orientation on a
            // Y-down screen.
            var dY = from.Y - to.Y;
            var dX = to.X - from.X;

            // When dX is zero the division gives infinity or NaN, so purely vertical moves give an
            // undefined point.
            var angleOfStraightLine = Math.Atan(dY / dX);

            var angleOfDeviation = angleOfDeviationFromStraightMotionDegrees;

            // Atan only covers the right half-plane, so the deviation is mirrored for leftward
            // moves to keep the bend on the same side.
            if (dX < 0)
            {
                angleOfDeviation = -angleOfDeviation;
            }

            // convert from degrees to radians
            var angleOfDeviationInRadians = Math.PI * angleOfDeviation / 180;

            var movementAngle = angleOfStraightLine + angleOfDeviationInRadians;

            // Length along the tilted direction whose horizontal part equals the same share of dX.
            // Example: dX 100, deviation 0, 50 percent gives 50.
            var totatCurveDistance = dX / Math.Cos(movementAngle) * percentageOfWayToBeCurved / 100.0;

            var deltaY = (float)(totatCurveDistance * Math.Sin(movementAngle));
            var deltaX = (float)(totatCurveDistance * Math.Cos(movementAngle));

            return new Vector2D(from.X + deltaX, from.Y - deltaY);
        }
    }
}
