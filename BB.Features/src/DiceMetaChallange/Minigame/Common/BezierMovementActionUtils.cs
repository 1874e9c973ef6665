using Monosyne;
using System;

namespace BB.Features.DiceMetaChallange.Minigame.Common
{
    /// <summary>
    /// Утилита для анимации движения клеток доски dice meta
    /// </summary>
    public static class BezierMovementActionUtils
    {
        /// <summary>
        /// Рассчитывает координаты промежуточной точки для кривой кубического Безье.
        /// Используется в движении клеток.
        /// </summary>
        /// <param name="from">Первая точка</param>
        /// <param name="to">Конечная точка</param>
        /// <param name="percentageOfWayToBeCurveExtremum">Процент пути до создания кривой</param>
        public static Vector2D CalculateIntermidiatePoint(Vector2D from, Vector2D to, float percentageOfWayToBeCurveExtremum)
        {
            // Example: from (0,0) to (100,-40) at 0.5 gives halfStep (50,-20), offset (-20,-50),
            // control point (30,-70).
            var step = new Vector2D(to.X - from.X, to.Y - from.Y);
            var halfStep = new Vector2D(step.X * percentageOfWayToBeCurveExtremum,
                                        step.Y * percentageOfWayToBeCurveExtremum);

            // The offset is halfStep turned a quarter turn, with its Y forced to -|halfStep.X|, so
            // the point's side depends on the travel direction, not on left or right of the line.
            var distanceFromHalfStepToBezierControlPoint = halfStep.X < 0 && halfStep.Y > 0
                                                               ? new Vector2D(-halfStep.Y, -Math.Abs(halfStep.X))
                                                               : new Vector2D(halfStep.Y,
                                                                              -Math.Abs(halfStep.X)); //параметр, что бы контрольная точка всегда была ниже и правее
            var halfPath = new Vector2D(halfStep.X + distanceFromHalfStepToBezierControlPoint.X,
                                          halfStep.Y + distanceFromHalfStepToBezierControlPoint.Y);
            // Identical from and to give a control point equal to from.
            return new Vector2D(halfPath.X + from.X, halfPath.Y + from.Y);
        }
    }
}
