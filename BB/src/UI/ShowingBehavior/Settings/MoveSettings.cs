/*
 * Duration, plus the start and end positions the move animator interpolates between and writes to
 * the movable node.
 */
using Monosyne;

namespace BB.UI.ShowingBehavior.Settings
{
    public class MoveSettings
    {
        public readonly float Duration;

        public readonly Vector2D From;

        public readonly Vector2D To;


        public MoveSettings(float duration, Vector2D from, Vector2D to)
        {
            Duration = duration;
            From = from;
            To = to;
        }
    }
}
