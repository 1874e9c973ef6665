/*
 * Axis an animation runs along, vertical or horizontal, with Vertical as the default 0.
 */
namespace BB.Features.Views
{
    public enum AnimationAxis
    {
        Vertical,
        Horizontal
    }
}
