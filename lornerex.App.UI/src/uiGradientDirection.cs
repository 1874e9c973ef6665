/*
 * Lists eight gradient directions: four edge to edge and four diagonal.
 */
namespace lornerex.App.UI;


public enum uiGradientDirection
{
    TopToBottom,
    BottomToTop,
    LeftToRight,
    RightToLeft,
    TopLeftToBottomRight,
    TopRightToBottomLeft,
    BottomLeftToTopRight,
    BottomRightToTopLeft,
}
