/*
 * Tells whether a focus is active and whether a point lies within it.
 */
using Monosyne;

namespace BB.MonosyneExt.Scene.Focus
{
    public interface IFocus
    {
        bool IsFocused();
        bool IsInFocus(Point point);
    }
}
