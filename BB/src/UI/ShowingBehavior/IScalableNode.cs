/*
 * Scale is write-only, so callers can set a node's scale but not read it.
 */
using Monosyne;

namespace BB.UI.ShowingBehavior
{
    public interface IScalableNode
    {
        Vector2D Scale { set; }
    }
}
