/*
 * Wraps two delegates as a scroll-bar hide behavior: Show and Hide call them, and the constructor
 * runs the hide delegate at once, so the bar starts hidden.
 */
using System;
using Monosyne.Scene;

namespace BB.UI.ScrollBehavior
{
    public class ActionScrollBarHideBehavior : ScrollBarHideBehavior
    {
        private readonly Action _show;

        private readonly Action _hide;

        public ActionScrollBarHideBehavior(Action show, Action hide)
        {
            _show = show;
            _hide = hide;
            _hide();
        }

        public override void Show()
        {
            _show();
        }

        public override void Hide()
        {
            _hide();
        }
    }
}
