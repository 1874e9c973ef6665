/*
 * Scrolls one page at a time along whichever axis the content overflows. Touch input goes to a
 * swipe handler whose Next and Previous events advance the paginator. The view then animates in
 * discrete steps from 0 to one page size, each step mapped through the paginator's CalculateNext
 * or CalculatePrevious from a fixed start offset. Positions reach the scene through
 * OnChangePosition, and _currentPosition changes only when the animation finishes. GoToPage, Reset
 * and size changes jump without animating. Disabled blocks swipes only, and Dispose unhooks the
 * swipe events.
 */
using System;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Input;
using Monosyne.Scene;
using Monosyne.Utils;

namespace BB.UI.ScrollBehavior {
	public class PaginalScrollBehavior : Monosyne.Scene.ScrollBehavior, IDisposable {
		private const int DefaultScrollDuration = 300;

		private readonly IFramePulse _framePulse;
		private readonly IPaginator  _paginator;
		private readonly ISwipeHandler _swipeHandler;
		private readonly int         _scrollDuration;

		/// <summary>
		/// True when content is wider than the view; X is then the paged axis, otherwise Y is used,
		/// even if the height does not overflow.
		/// </summary>
		private bool _hScrolled;

		private Vector2D _currentPosition;

		public bool Disabled;

		private Animator _animator;

		public event Action        ScrollStarted     = () => { };
		public event Action<Size>  ContentSizeChanged = size => { };

		public PaginalScrollBehavior(IFramePulse framePulse, IPaginator paginator, ISwipeHandler swipeHandler,
			int scrollDuration = DefaultScrollDuration) {
			_framePulse = framePulse;
			_paginator = paginator;
			_swipeHandler = swipeHandler;
			_scrollDuration = scrollDuration;

			_swipeHandler.Next += Next;
			_swipeHandler.Previous += Previous;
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

		public override void  SetParams(in Size scrollSize, in Size contentSize) {
			// The offset takes paginator.Current before the new sizes are applied, so it keeps the
			// previous page start on the chosen axis.
			_hScrolled = contentSize.Width > scrollSize.Width;
			if (_hScrolled) {
				_currentPosition = new Vector2D(_paginator.Current, 0);
				_paginator.SetParams(scrollSize.Width, contentSize.Width);
			} else {
				_currentPosition = new Vector2D(0, _paginator.Current);
				_paginator.SetParams(scrollSize.Height, contentSize.Height);
			}

			// Pulls the view back if the content shrank below the current offset.
			CorrectLastPageIfNeeded(contentSize);

			ContentSizeChanged(contentSize);
		}

		public void Next() {
			if (Disabled) {
				return;
			}

			if (!_paginator.CanShowNext) {
				return;
			}

			// The paginator advances at once; the view catches up through the animation.
			_paginator.Next();

			Scroll((current, delta) => _paginator.CalculateNext(current, delta));
		}

		public void Previous() {
			if (Disabled) {
				return;
			}

			if (!_paginator.CanShowPrevious) {
				return;
			}

			_paginator.Previous();

			Scroll((current, delta) => _paginator.CalculatePrevious(current, delta));
		}

		public void GoToPage(int pageNo) {
			if (_animator != null) {
				_animator.End();
			}

			_paginator.GoToPage(pageNo);

			_currentPosition = _hScrolled ? new Vector2D(_paginator.Current, 0) : new Vector2D(0, _paginator.Current);
			OnChangePosition(_currentPosition);
			OnScrollFinished();
		}

		public void Reset() {
			if (_animator != null) {
				_animator.End();
			}

			_currentPosition = Vector2D.Zero;
			_paginator.Reset();
			OnChangePosition(_currentPosition);
			OnScrollFinished();
		}

		public void Dispose() {
			_swipeHandler.Next -= Next;
			_swipeHandler.Previous -= Previous;
		}

		private void CorrectLastPageIfNeeded(Size contentSize) {
			// Only when the offset lies past the end of non-empty content; e.g. offset 900,
			// content 800 and page size 300 move to 600.
			if ((_hScrolled && contentSize.Width > 0 && _currentPosition.X > contentSize.Width) ||
			    (!_hScrolled && contentSize.Height > 0 && _currentPosition.Y > contentSize.Height))
			{
				_paginator.LastPage();

				// The offset follows the paginator's last page.
				_currentPosition = _hScrolled
					? new Vector2D(_paginator.Current, _currentPosition.Y)
					: new Vector2D(_currentPosition.X, _paginator.Current);

				OnChangePosition(_currentPosition);
				OnScrollFinished();
			}
		}

		private void Scroll(Func<float, float, float> calculateFunc) {
			if (_animator != null) {
				_animator.End();
			}

			// Captured so every frame and the Done handler compute from the same start.
			Vector2D currentPosition = _currentPosition;

			_animator = new Animator(_framePulse);

			// f runs from 0 to one page size, and Done evaluates the same function at the full
			// page size, so the final offset matches the last step.
			_animator.LinearDiscreteInterpolation(_scrollDuration, 0, _paginator.PageSize, f => {
				Vector2D newOffset = _hScrolled
					? new Vector2D(calculateFunc(currentPosition.X, f), currentPosition.Y)
					: new Vector2D(currentPosition.X, calculateFunc(currentPosition.Y, f));
				OnChangePosition(newOffset);
			});

			_animator.Done += () => {
				_currentPosition = _hScrolled
					? new Vector2D(calculateFunc(currentPosition.X, _paginator.PageSize), currentPosition.Y)
					: new Vector2D(currentPosition.X, calculateFunc(currentPosition.Y, _paginator.PageSize));

				OnScrollFinished();
			};

			_animator.Start();
			ScrollStarted();
		}
	}
}
