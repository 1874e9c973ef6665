/*
 * Horizontal alignment where None, the default 0, precedes Left, Center and Right.
 */
namespace BB.Features.Views
{
    public enum HorizontalAlignment
    {
        None,
        Left,
        Center,
        Right
    }
}
