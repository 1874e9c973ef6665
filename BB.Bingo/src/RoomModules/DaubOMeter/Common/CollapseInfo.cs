/*
 * Holds three positions for one node, written by CreateYClaspPositionsMap and read by the clasp,
 * unclasp and reset code.
 */
namespace BB.Bingo.RoomModules.DaubOMeter.Common
{
    using Monosyne;

    public struct CollapseInfo
    {
        public readonly Vector2D ToWorldPosition;
        public readonly Vector2D FromWorldPosition;
        /// <summary>
        /// Local position taken before any clasp movement; ResetClaspToDefault writes it back.
        /// </summary>
        public readonly Vector2D ResetPosition;

        public CollapseInfo(Vector2D toWorldPosition, Vector2D fromWorldPosition, Vector2D resetPosition)
        {
            ToWorldPosition = toWorldPosition;
            FromWorldPosition = fromWorldPosition;
            ResetPosition = resetPosition;
        }
    }
}
