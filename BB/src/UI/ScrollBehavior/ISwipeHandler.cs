/*
 * Takes pointer down, move, up and cancel input, with deltas and time on move and up. It raises
 * Next or Previous events.
 */
using System;
using Monosyne;

namespace BB.UI.ScrollBehavior
{
    public interface ISwipeHandler
    {
        event Action Next;
        event Action Previous;

        void Down(Vector2D position);
        void Move(Vector2D position, float dx, float dy, float dt);
        void Up(Vector2D position, float dx, float dy, float dt);
        void Cancel();
    }
}
