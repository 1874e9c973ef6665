/*
 * Lays slides out along the Y axis in whole slide heights. Bottom swipes go to the next slide and
 * top swipes to the previous one; other directions do nothing.
 */
using Monosyne;
using Monosyne.Input;

namespace BB.Features.Chef.Common.Slider;

internal class VerticalSliderStrategy : ISliderStrategy
{
    public Vector2D GetSlidePosition(Size slideSize, float offset)
    {
        // Example: a height of 200 and an offset of -0.5 give Y = -100.
        return new Vector2D(0, slideSize.Height * offset);
    }

    public void Swipe(SliderNode sliderNode, SwipeDirection swipeDirection)
    {
        switch (swipeDirection)
        {
            case SwipeDirection.Bottom:
                sliderNode.Next();
                break;
            case SwipeDirection.Top:
                sliderNode.Previous();
                break;
        }
    }
}
