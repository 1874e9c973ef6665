/*
 * Chef event naming a swipe direction. Its private constructor limits instances to RightSwipe and
 * LeftSwipe, so callers compare against those two shared values.
 */
using Monosyne.Input;

namespace BB.Features.Chef.Popup.Common.Events
{
    internal class ChefSwipeEvent: ChefEvent
    {
        public readonly SwipeDirection Direction;

        private ChefSwipeEvent(SwipeDirection direction)
        {
            Direction = direction;
        }

        public static readonly ChefSwipeEvent RightSwipe = new ChefSwipeEvent(SwipeDirection.Right);
        public static readonly ChefSwipeEvent LeftSwipe = new ChefSwipeEvent(SwipeDirection.Left);
    }
}
