/*
 * Forwards a widget's touch stream to a swipe handler as down, move and up calls, and returns a
 * disposable that unsubscribes. Moves and ups are forwarded only between a touch-down and the next
 * up, tracked by a flag captured in the closure.
 */
using System;
using BB.UI.ScrollBehavior;
using Monosyne;
using Monosyne.Events;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;

namespace BB.UI.ModelView
{
    public static class WidgetNodeExtensions
    {
        public static IDisposable AttachSwipeHandler(this WidgetNode node, ISwipeHandler swipeHandler)
        {
            var isTouchCaptured = false;
            void handler(WidgetNode n, AbstractTouchEvent e) => HandleTouchEvent(e);
            node.TouchEvent += handler;
            return new DisposableSource(() => node.TouchEvent -= handler);

            void HandleTouchEvent(AbstractTouchEvent touchEvent)
            {
                switch (touchEvent)
                {
                    case TouchEvent e:
                        // A new touch cancels any swipe in progress before starting another.
                        swipeHandler.Cancel();
                        swipeHandler.Down(new Vector2D(e.Touch.Location));
                        isTouchCaptured = true;
                        break;
                    case MoveEvent e when isTouchCaptured:
                    {
                        var touch = e.Touch;
                        var move = e.MoveTouch;
                        // Passes the current location plus the X, Y and time differences between
                        // the event's two touches.
                        swipeHandler.Move(new Vector2D(touch.Location), touch.Location.X - move.Location.X, touch.Location.Y - move.Location.Y,
                            move.Time - touch.Time);
                        break;
                    }
                    case UpEvent e when isTouchCaptured:
                    {
                        var up = e.Touch;
                        var move = e.UpTouch;
                        swipeHandler.Up(new Vector2D(up.Location), up.Location.X - move.Location.X, up.Location.Y - move.Location.Y,
                            move.Time - up.Time);
                        isTouchCaptured = false;
                        break;
                    }
                    default:
                        // Other touch events, and moves or ups without a preceding down, are
                        // ignored.
                        return;
                }
            }
        }
    }
}
