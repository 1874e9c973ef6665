/*
 * Vertical alignment where None, the default 0, precedes Top, Center and Bottom.
 */
namespace BB.Features.Views
{
    public enum VerticalAlignment
    {
        None,
        Top,
        Center,
        Bottom
    }
}
