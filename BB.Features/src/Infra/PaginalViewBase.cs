/*
 * Base for table views that scroll page by page. It creates a paginator and a paginal scroll
 * behavior, installs that behavior on the table node, and keeps the previous and next buttons in
 * step with the paginator. The buttons are refreshed after GoToPage, after table model changes and
 * when a scroll starts. Subclasses supply the show and hide methods and may override the virtual
 * callbacks.
 */
using JetBrains.Annotations;
using Monosyne.Content;
using Monosyne.Fsm;
using BB.Assets;
using BB.UI.ScrollBehavior;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Infra
{
	public abstract class PaginalViewBase : TableViewBase, IPaginalView
	{
		private readonly IPaginator _paginator;
		private readonly PaginalScrollBehavior _scrollBehavior;

		/// <summary>
		/// Builds a swipe handler from the screen's resolution height and forwards to the other
		/// constructor.
		/// </summary>
		protected PaginalViewBase(ContainerNode rootNode, IHierarchicContentManager contentManager, ScreenSettings screenSettings)
			: this(rootNode, contentManager, new SwipeHandler(screenSettings.ResolutionHeight))
		{
		}

		protected PaginalViewBase(ContainerNode rootNode, IHierarchicContentManager contentManager, ISwipeHandler swipeHandler)
			: base(rootNode, contentManager)
		{
			_paginator = new Paginator();
			_scrollBehavior = new PaginalScrollBehavior(rootNode.GetFramePulse(), _paginator, swipeHandler, 300);
			_scrollBehavior.ScrollStarted += ScrollBehaviorOnScrollStarted;
			_scrollBehavior.ScrollFinished += ScrollBehaviorOnScrollFinished;
			TableNode.ScrollBehaviour = _scrollBehavior;
		}

		/// <summary>
		/// The buttons are refreshed right after the jump is requested.
		/// </summary>
		public void GoToPage(int pageNo)
		{
			_scrollBehavior.GoToPage(pageNo);
			UpdateButtons();
		}

		protected override void OnTableModelChanged()
		{
			UpdateButtons();
		}

		protected virtual void OnPreviousButtonClicked() { }
		protected virtual void OnNextButtonClicked() { }
		protected virtual void OnScrollStarted() { }
		protected virtual void OnScrollFinished() { }
		protected virtual void OnButtonsUpdated(bool isAnyEnabled) { }

		protected abstract void ShowPreviousButton();
		protected abstract void HidePreviousButton();
		protected abstract void ShowNextButton();
		protected abstract void HideNextButton();

		protected void PreviousButtonOnClicked()
		{
			_scrollBehavior.Previous();
			OnPreviousButtonClicked();
		}

		protected void NextButtonOnClicked()
		{
			_scrollBehavior.Next();
			OnNextButtonClicked();
		}

		protected void Reset()
		{
			_scrollBehavior.Reset();
		}

		protected override void OnDispose()
		{
			_scrollBehavior.Dispose();
			base.OnDispose();
		}

		/// <summary>
		/// Rounds each side of rect up to a multiple of the column or row count and keeps the
		/// rectangle's position.
		/// </summary>
		protected static Rectangle CalculatePlaceholderSize(Rectangle rect, int columns, int rows)
		{
			var width = CalculateDimension(rect.Width, columns);
			var height = CalculateDimension(rect.Height, rows);
			return new Rectangle(rect.Position(), new Size(width, height));
		}

		private static int CalculateDimension(int length, int count)
		{
			// Example: length 100 with count 3 leaves remainder 1, so length becomes 3 * (33 + 1)
			// = 102; an exact multiple is returned unchanged. Count must be nonzero, or the modulo
			// throws DivideByZeroException.
			if (length % count != 0)
			{
				length = count * (length / count + 1);
			}
			return length;
		}

		private void ScrollBehaviorOnScrollStarted() 
		{
			UpdateButtons();
			OnScrollStarted();
		}

		private void ScrollBehaviorOnScrollFinished()
		{
			OnScrollFinished();
		}

		/// <summary>
		/// Each button is shown or hidden from the paginator's flags, and subclasses learn whether
		/// at least one of them is visible.
		/// </summary>
		private void UpdateButtons()
		{
			var isAnyEnabled = false;

			if (_paginator.CanShowPrevious)
			{
				ShowPreviousButton();
				isAnyEnabled = true;
			}
			else
			{
				HidePreviousButton();
			}

			if (_paginator.CanShowNext)
			{
				ShowNextButton();
				isAnyEnabled = true;
			}
			else
			{
				HideNextButton();
			}

			OnButtonsUpdated(isAnyEnabled);
		}
	}
}
