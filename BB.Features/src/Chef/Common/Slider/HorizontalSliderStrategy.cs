/*
 * Lays slides out along the X axis in whole slide widths. Left swipes go to the next slide and
 * right swipes to the previous one; other directions do nothing.
 */
using Monosyne;
using Monosyne.Input;

namespace BB.Features.Chef.Common.Slider;

internal class HorizontalSliderStrategy : ISliderStrategy
{
    public Vector2D GetSlidePosition(Size slideSize, float offset)
    {
        // Example: a width of 300 and an offset of 0.4 give X = 120.
        return new Vector2D(slideSize.Width * offset, 0);
    }

    public void Swipe(SliderNode sliderNode, SwipeDirection swipeDirection)
    {
        switch (swipeDirection)
        {
            case SwipeDirection.Left:
                sliderNode.Next();
                break;
            case SwipeDirection.Right:
                sliderNode.Previous();
                break;
        }
    }
}
