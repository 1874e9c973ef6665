/*
 * Turns the scroll area's drag callbacks into synthetic touches for a swipe gesture recognizer and
 * maps recognized swipes to Next and Previous. Down must come first, because it creates the
 * starting touch that Move, Up and Cancel reuse. Each Move or Up builds the current touch by
 * adding its deltas to the previous touch. Up and right swipes raise Next, down and left swipes
 * raise Previous.
 */
using System;
using Monosyne;
using Monosyne.Input;

namespace BB.UI.ScrollBehavior {
	public class SwipeHandler : ISwipeHandler {
		private readonly SwipeGesture _swipeGesture;
		private Touch _touchBegin;
		private Touch _currentTouch;

		public event Action Next = () => { };
		public event Action Previous = () => { };

		public SwipeHandler(int height) {
			_swipeGesture = new SwipeGesture(height);
			_swipeGesture.Swipe += OnSwipe;
		}
		
		public SwipeHandler(int height, float normalizedTargetSwipeSpeed) : this(height)
		{
			_swipeGesture.NormalizedTargetSwipeSpeed = normalizedTargetSwipeSpeed;
		}

		public void Down(Vector2D position) {
			_touchBegin = new Touch(TouchDeviceType.Touch, true, 0, new Point((int) position.X, (int) position.Y), 0);
			_currentTouch = _touchBegin;

			_swipeGesture.Begin(_touchBegin);
		}

		public void Move(Vector2D position, float dx, float dy, float dt) {
			CalculateCurrentTouch(dx, dy, dt);

			_swipeGesture.Move(_touchBegin, _currentTouch);
		}

		public void Up(Vector2D position, float dx, float dy, float dt) {
			CalculateCurrentTouch(dx, dy, dt);

			_swipeGesture.End(_touchBegin, _currentTouch);
		}

		public void Cancel() {
			_swipeGesture.Cancel(_touchBegin);
		}

		protected virtual void OnSwipe(Touch touch, SwipeDirection swipeDirection) {
			switch (swipeDirection) {
				case SwipeDirection.Up:
					Next();
					break;
				case SwipeDirection.Down:
					Previous();
					break;
				case SwipeDirection.Right:
					Next();
					break;
				case SwipeDirection.Left:
					Previous();
					break;
			}
		}

		private void CalculateCurrentTouch(float dx, float dy, float dt) {
			// Deltas accumulate from Down onward, and the location is cast to int at every step,
			// so fractional movement is dropped each time.
			float x = _currentTouch.Location.X + dx;
			float y = _currentTouch.Location.Y + dy;
			long time = _currentTouch.Time + (long) dt;
			_currentTouch =
				new Touch(TouchDeviceType.Touch, true, 0,
					new Point((int) x, (int) y), time);
		}
	}
}
