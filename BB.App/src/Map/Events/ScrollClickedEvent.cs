/*
 * Scroll event for the up and down buttons, exposed as two shared instances. Up carries
 * AnimationDirection.Down and Down carries AnimationDirection.Up, so consumers should read
 * Direction rather than infer it from the field name.
 */
using BB.Controllers;
using BB.Features.Views;

namespace BB.App.Map.Events
{
    public class ScrollClickedEvent : IMapScrollEvent
    {
        public readonly AnimationDirection Direction;

        private ScrollClickedEvent(AnimationDirection direction)
        {
            Direction = direction;
        }

        public static readonly ScrollClickedEvent Up = new ScrollClickedEvent(AnimationDirection.Down);
        public static readonly ScrollClickedEvent Down = new ScrollClickedEvent(AnimationDirection.Up);
    }
}
