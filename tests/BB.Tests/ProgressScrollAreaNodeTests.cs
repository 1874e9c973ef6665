/*
 * Checks that dragging a scroll area whose content is already scrolled moves it on from its
 * current offset rather than from zero.
 */
using BB.Assets.Nodes;
using Monosyne;
using Monosyne.Events;
using Monosyne.Input;
using Monosyne.Scene.V3.Widgets;
using Xunit;

namespace BB.Tests
{
    public class ProgressScrollAreaNodeTests
    {
        private class TestGame : Game
        {
            public TestGame() : base(null)
            {
            }
        }

        /// <summary>
        /// A pressed touch at x = 50 with the given y and timestamp.
        /// </summary>
        private static Touch At(float y, long time) => new Touch(TouchDeviceType.Touch, true, 1, new Vector2D(50, y), time);

        [Fact]
        public void Dragging_scrolled_content_moves_it_on_from_where_it_is()
        {
            var game = new TestGame();
            var area = new ProgressScrollAreaNode(game, new Size(100, 1000))
            {
                BoundingRect = new Rectangle(0, 0, 100, 400),
                ViewportSize = new Size(100, 400),
                VProgressNode = new ProgressBarNode(game)
            };
            // With 1000-high content in a 400-high viewport, half progress gives (1000 − 400) ×
            // 0.5 = 300.
            area.VProgress = 0.5f;
            Assert.Equal(300, area.ContentOffset.Y, 2);

            // The finger goes 10 pixels up, so the content follows it up by 10.
            area.DispatchEvent(new TouchEvent(At(200, 0)));
            area.DispatchEvent(new MoveEvent(At(190, 16)));

            Assert.Equal(310, area.ContentOffset.Y, 2);
        }
    }
}
