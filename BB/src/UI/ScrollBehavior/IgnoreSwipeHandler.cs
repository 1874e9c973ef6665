/*
 * Swipe handler that accepts every touch call and does nothing, so its Next and Previous events
 * are never raised.
 */
using System;
using Monosyne;
using Monosyne.Input;

namespace BB.UI.ScrollBehavior {
	public class IgnoreSwipeHandler : ISwipeHandler {
		public event Action Next = () => { };
		public event Action Previous = () => { };

		public void Down(Vector2D position) {}

		public void Move(Vector2D position, float dx, float dy, float dt) {}

		public void Up(Vector2D position, float dx, float dy, float dt) {}

		public void Cancel() {}
	}
}
