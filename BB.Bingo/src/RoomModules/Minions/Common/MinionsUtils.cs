/*
 * Maps an angle in degrees to a direction string for daub and move effects. Each direction covers
 * an open 45-degree sector around a multiple of 45. Negative angles mean up and positive angles
 * mean down. Angles outside the handled sectors log a warning and fall back to a default.
 */
using System;
using BB.Bingo.RoomModules.Minions.Common.Models;
using BB.Logging;

namespace BB.Bingo.RoomModules.Minions.Common
{
    internal class MinionsUtils
    {
        private class DirectionConstants
        {
            public const string Left = "left";
            public const string Right = "right";
            public const string Up = "up";
            public const string Down = "down";
            public const string RightDown = "right_down";
            public const string LeftDown = "left_down";
            public const string LeftUp = "left_up";
            public const string RightUp = "right_up";
        }

        private static readonly XLog.Logger Log =
            XLog.LogManager.Default.GetLogger(nameof(MinionsUtils), LogCategory.Bingo, null);

        /// <summary>
        /// Handles only the four diagonals. For example, -45 gives right_up and 135 gives
        /// left_down. Axis angles such as 90, and exact borders such as 22.5, fall through: they
        /// log a warning and return right_up.
        /// </summary>
        public static string GetDaubDirection(float angle)
        {
            if (angle < -22.5 && angle > -67.5)
                return DirectionConstants.RightUp;
            if (angle < -112.5 && angle > -157.5)
                return DirectionConstants.LeftUp;
            if (angle > 22.5 && angle < 67.5)
                return DirectionConstants.RightDown;
            if (angle > 112.5 && angle < 157.5)
                return DirectionConstants.LeftDown;

            Log.Warn($"It is not possible to determine the daub direction by the angle: {angle}");
            return DirectionConstants.RightUp;
        }

        /// <summary>
        /// Handles only the four axes. |angle| &lt; 22.5 gives right, and |angle| &gt; 157.5 gives
        /// left, so 180 and -180 both give left. 67.5 to 112.5 gives down, and -112.5 to -67.5
        /// gives up. Diagonals such as 45 log a warning and return right.
        /// </summary>
        public static string GetMoveDirection(float angle)
        {
            if (Math.Abs(angle) < 22.5)
                return DirectionConstants.Right;
            if (angle < 112.5 && angle > 67.5)
                return DirectionConstants.Down;
            if (Math.Abs(angle) > 157.5)
                return DirectionConstants.Left;
            if (angle > -112.5 && angle < -67.5)
                return DirectionConstants.Up;

            Log.Warn($"It is not possible to determine the move direction by the angle: {angle}");
            return DirectionConstants.Right;
        }
    }
}
