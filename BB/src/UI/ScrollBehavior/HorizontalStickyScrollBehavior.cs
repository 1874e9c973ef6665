/*
 * Scrolls horizontally and freely, then settles after release. While dragging, Move sets X
 * straight from the touch, clamped to the content. On Up, a nonzero dx is handled as a wheel
 * scroll. Otherwise the view first tries to snap its center onto an item from the bounds provider,
 * and failing that projects the last drag speed to a destination. Either way ScrollFinishing fires
 * and a frame tween eases to the destination, ending through Cancel.
 */
using System;
using Monosyne;
using Monosyne.Utils;
using Monosyne.Utils.Tweeners;
using Monosyne.Scene;

namespace BB.UI.ScrollBehavior {
	public class HorizontalStickyScrollBehavior : Monosyne.Scene.ScrollBehavior {
		private const float Epsilon = 1e-05f;

		private readonly IFramePulse _framePulse;
		private readonly IStickyScrollBoundsProvider _boundsProvider;

		private Size _scrollSize;
		private Size _contentSize;
		/// <summary>
		/// How far the view center may sit from an item's middle, as a fraction of item width, and
		/// still snap.
		/// </summary>
		public float Tolerance = 0.25f;

		public float Duration = 500.0f;
		public Func<float, float> Interpolation = Quad.EaseOutOnUnitIntervalDelegate;

		private Vector2D _currentPosition;
		private float _duration;
		private float _destination;

		/// <summary>
		/// Hold the last drag step until release; Stop then reuses them as tween elapsed time and
		/// total distance.
		/// </summary>
		private float _dt;
		private float _dx;

		private float _cx;

		public event Action ScrollFinishing = () => { };

		public HorizontalStickyScrollBehavior(IFramePulse framePulse,
			IStickyScrollBoundsProvider boundsProvider) {
			_framePulse = framePulse;
			_boundsProvider = boundsProvider;
		}

		public override void Cancel() {
			_framePulse.FramePulsate -= OnFramePulsate;
			OnScrollFinished();
		}

		public override void Down(Vector2D position) {
			_framePulse.FramePulsate -= OnFramePulsate;

			_dx = 0;
			_dt = 0;
		}

		public override void Move(Vector2D position, float dx, float dy, float dt) {
			_dx = dx;
			_dt = dt;

			// Offset is the negated touch X minus dx, clamped to zero through content width minus
			// view width.
			_currentPosition.X = ClampPosition(-position.X - dx);

			OnChangePosition(_currentPosition);
		}

		public override void Up(Vector2D position, float dx, float dy, float dt) {
			if (Math.Abs(dx) > Epsilon) {
				ScrollByWheel(position, dx, dt);
				return;
			}

			if (CalculateStick() || CalculateDeceleration(dt)) {
				ScrollFinishing();
				Stop();
			}
		}

		public override void SetParams(in Size scrollSize, in Size contentSize) {
			_scrollSize = scrollSize;
			_contentSize = contentSize;
		}

		private void OnFramePulsate(float dt) {
			_dt += dt;

			// Tween progress; e.g. 250 ms elapsed of 500 gives k = 0.5.
			float k = _dt / _duration;

			if (k >= 1) {
				_currentPosition.X = _destination;
				OnChangePosition(_currentPosition);
				Cancel();
				return;
			}

			_currentPosition.X = _cx + _dx * Interpolation(k);
			OnChangePosition(_currentPosition);
		}

		private void Stop() {
			_dt = 0;
			_cx = _currentPosition.X;
			_dx = _destination - _cx;
			// Removing before adding keeps one handler registered across repeated releases.
			_framePulse.FramePulsate -= OnFramePulsate;
			_framePulse.FramePulsate += OnFramePulsate;
		}

		private bool CalculateDeceleration(float dt) {
			// Without a recorded drag time there is no speed to project.
			if (_dt < Epsilon) {
				return false;
			}

			_duration = MathHelper.Clamp(Duration - dt, 0, Duration);

			// E.g. _dx -20 over _dt 16 gives speed 1.25; with _duration 484 the destination is 605
			// past the current X, then clamped.
			float speed = -_dx / _dt;

			_destination = ClampPosition(_currentPosition.X + speed * _duration);

			return true;
		}

		private bool CalculateStick() {
			float halfScrollWidth = _scrollSize.Width / 2;
			float scrollCenter = (_currentPosition.X + halfScrollWidth);

			foreach (Rectangle bounds in _boundsProvider.GetBounds()) {
				if (scrollCenter > bounds.X && scrollCenter < bounds.X + bounds.Width) {
					// E.g. center 150 in an item at X 100 with width 200 gives 0.25; that is 0.25
					// from the middle, which is not below the default Tolerance, so no snap.
					float position = (scrollCenter - bounds.X) / bounds.Width;

					if (Math.Abs(position - 0.5f) < Tolerance) {
						_destination = ClampPosition(bounds.X + bounds.Width / 2f - halfScrollWidth);

						// A view already centered within Epsilon is not a snap, so deceleration is
						// tried instead.
						if (Math.Abs(_destination - _currentPosition.X) > Epsilon)
						{
							_duration = Duration;
							return true;
						}
					}
				}
			}

			return false;
		}

		private float ClampPosition(float position) {
			return MathHelper.Clamp(position, 0, _contentSize.Width - _scrollSize.Width);
		}

		private void ScrollByWheel(Vector2D position, float dx, float dt) {
			_currentPosition.X = ClampPosition(-position.X - dx);
			_dx = dx;
			_dt = dt;

			if (CalculateDeceleration(dt)) {
				ScrollFinishing();
				Stop();
			}
		}
	}
}
