/*
 * Scrolls horizontally one page at a time in response to swipes. Touch input goes unchanged to a
 * swipe handler. Its Next and Previous events step the paginator and start a 300 ms linear
 * animation from the current X to the paginator's new offset. Each frame reports its position
 * through OnChangePosition, but CurrentPosition is updated and OnScrollFinished raised only when
 * the animator is done. SetParams, Reset and UpdateHorizontalPosition jump without animating, and
 * Dispose unhooks the swipe events subscribed in the constructor.
 */
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Scene;

namespace BB.UI.ScrollBehavior {
	public class HorizontalPaginalScrollBehaviour : Monosyne.Scene.ScrollBehavior {
		private const int ScrollDuration = 300;

		private readonly IFramePulse _framePulse;
		private readonly IPaginator  _paginator;
		private readonly ISwipeHandler _swipeHandler;

		private Animator _animator;

		/// <summary>
		/// Last settled offset, of which only X changes; it moves on a jump or when an animation
		/// completes, not during one.
		/// </summary>
		protected Vector2D CurrentPosition;

		public HorizontalPaginalScrollBehaviour(IFramePulse framePulse, IPaginator paginator, ISwipeHandler swipeHandler) {
			_framePulse = framePulse;
			_paginator = paginator;
			_swipeHandler = swipeHandler;

			_swipeHandler.Next     += Next;
			_swipeHandler.Previous += Previous;

			CurrentPosition = Vector2D.Zero;
		}

		public override void Cancel() {
			_swipeHandler.Cancel();
		}

		public override void Down(Vector2D position) {
			_swipeHandler.Down(position);
		}

		public override void Move(Vector2D position, float dx, float dy, float dt) {
			_swipeHandler.Move(position, dx, dy, dt);
		}

		public override void Up(Vector2D position, float dx, float dy, float dt) {
			_swipeHandler.Up(position, dx, dy, dt);
		}

		/// <summary>
		/// Only widths reach the paginator, then the view jumps to the paginator's current offset.
		/// </summary>
		public override void  SetParams(in Size scrollSize, in Size contentSize) {
			_paginator.SetParams(scrollSize.Width, contentSize.Width);
			UpdateHorizontalPositionInternal(_paginator.Current);
		}

		public void UpdateHorizontalPosition(float position) {
			UpdateHorizontalPositionInternal(position);
		}

		public void Next() {
			NextInternal(1);
		}

		public void Next(int skipPages) {
			NextInternal(skipPages);
		}

		public void Previous() {
			PreviousInternal(1);
		}

		public void Previous(int skipPages) {
			PreviousInternal(skipPages);
		}

		public void Reset() {
			CurrentPosition.X = 0;
			_paginator.Reset();
			OnChangePosition(CurrentPosition);
			OnScrollFinished();
		}

		public void Dispose() {
			_swipeHandler.Next -= Next;
			_swipeHandler.Previous -= Previous;
		}

		/// <summary>
		/// Steps at most skipPages pages and stops early at the end; e.g. skipPages 3 with one page
		/// left moves one page.
		/// </summary>
		private void NextInternal(int skipPages) {
			for (int i = 0; i < skipPages; i++) {
				if (!_paginator.CanShowNext) {
					break;
				}

				_paginator.Next();
			}

			HorizontalScroll(CurrentPosition.X, _paginator.Current);
		}

		private void PreviousInternal(int skipPages) {
			for (int i = 0; i < skipPages; i++) {
				if (!_paginator.CanShowPrevious) {
					break;
				}

				_paginator.Previous();
			}

			HorizontalScroll(CurrentPosition.X, _paginator.Current);
		}

		private void UpdateHorizontalPositionInternal(float position) {
			_paginator.Reset(position);
			CurrentPosition = new Vector2D(position, CurrentPosition.Y);
			OnChangePosition(CurrentPosition);
			OnScrollFinished();
		}

		private void HorizontalScroll(float startPosition, float newPosition) {
			// Any running animation is ended before a new animator replaces it.
			if (_animator != null) {
				_animator.End();
			}

			// A copy of the start position, so every frame callback uses the same Y.
			Vector2D currentPosition = CurrentPosition;

			_animator = new Animator(_framePulse);

			_animator.LinearInterpolation(ScrollDuration, startPosition, newPosition, f => {
				var newOffset = new Vector2D(f, currentPosition.Y);
				OnChangePosition(newOffset);
			});

			_animator.Done += () => {
				CurrentPosition = new Vector2D(newPosition, currentPosition.Y);
				OnScrollFinished();
			};

			_animator.Start();
		}
	}
}
