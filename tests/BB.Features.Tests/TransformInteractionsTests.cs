/*
 * Checks that a transform interactor built with scroll-bar zoom reports scroll-bar zooming while a
 * touch holds the bar, and no interaction once that touch is cancelled.
 */
using BB.Features.Utils.TransformInteractions;
using Monosyne;
using Monosyne.Events;
using Monosyne.Input;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Xunit;

namespace BB.Features.Tests
{
    public class TransformInteractionsTests
    {
        [Fact]
        public void A_touch_on_the_zoom_scroll_bar_that_is_cancelled_ends_the_scroll_bar_zooming()
        {
            var game = new AgeGateTests.TestGame();
            var bar = new SpriteScrollBarNode(game) { TouchableArea = new Rectangle(0, 0, 100, 10) };
            var interactor = new TransformInteractorFactory(() => null)
                .CreateBuilder(new ContainerNode(game), new ContainerNode(game)).WithScrollBarZoom(bar).Build();
            // The point (50, 5) lies inside the bar's 100 by 10 touchable area, so the bar takes
            // the touch.
            var touch = new Touch(TouchDeviceType.Touch, true, 1, new Vector2D(50, 5), 0);

            bar.DispatchEvent(new TouchEvent(touch));
            Assert.Equal(TransformInteractionType.ScrollBarZooming, interactor.UsingInteractions);
            // The cancel carries the same touch object that started the zoom.
            bar.DispatchEvent(new CancelTouchEvent(touch));

            Assert.Equal(TransformInteractionType.None, interactor.UsingInteractions);
        }
    }
}
