/*
 * Position is write-only, so callers can move a node but not read its position.
 */
using Monosyne;

namespace BB.UI.ShowingBehavior
{
    public interface IMovableNode
    {
        Vector2D Position { set; }
    }
}
