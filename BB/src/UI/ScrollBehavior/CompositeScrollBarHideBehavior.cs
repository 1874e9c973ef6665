/*
 * Combines two scroll-bar hide behaviors so that each Show or Hide call goes to the first and then
 * to the second; composites can be nested to chain more than two.
 */
using Monosyne.Scene;

namespace BB.UI.ScrollBehavior
{
    public class CompositeScrollBarHideBehavior : ScrollBarHideBehavior
    {
        private readonly ScrollBarHideBehavior _first;

        private readonly ScrollBarHideBehavior _second;

        public CompositeScrollBarHideBehavior(ScrollBarHideBehavior first, ScrollBarHideBehavior second)
        {
            _first = first;
            _second = second;
        }

        public override void Show()
        {
            _first.Show();
            _second.Show();
        }

        public override void Hide()
        {
            _first.Hide();
            _second.Hide();
        }
    }
}
