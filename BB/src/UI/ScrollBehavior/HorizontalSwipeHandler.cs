/*
 * Passes only left and right swipes to the base mapping, so vertical swipes raise neither Next nor
 * Previous.
 */
using Monosyne.Input;

namespace BB.UI.ScrollBehavior {
	public class HorizontalSwipeHandler : SwipeHandler {
		public HorizontalSwipeHandler(int height) : base(height) {
		}

		protected override void OnSwipe(Touch touch, SwipeDirection swipeDirection) {
			if (swipeDirection == SwipeDirection.Right || swipeDirection == SwipeDirection.Left) {
				base.OnSwipe(touch, swipeDirection);
			}
		}
	}
}
