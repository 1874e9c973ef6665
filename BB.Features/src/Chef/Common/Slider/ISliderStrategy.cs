/*
 * Slider strategy that computes a slide's position from its size and an offset, and handles
 * swipes.
 */
using Monosyne;
using Monosyne.Input;

namespace BB.Features.Chef.Common.Slider
{
    internal interface ISliderStrategy
    {
        Vector2D GetSlidePosition(Size slideSize, float offset);
        void Swipe(SliderNode sliderNode, SwipeDirection swipeDirection);
    }
}
