/*
 * Base for popups that show a table paged by swipes or by previous and next buttons. The
 * constructor builds a table node and a paged scroll behavior driven by the frame pulse. Both
 * share one paginator whose CanShowPrevious and CanShowNext feed the abstract button-visibility
 * methods. Subclasses call InitializeTableNode to place the table in a placeholder, set
 * TableModel, and wire their buttons to PreviousButtonOnClicked and NextButtonOnClicked. Button
 * state is refreshed when the model changes, on GoToPage and when a scroll starts. Disposal
 * releases the scroll behavior before the base popup.
 */
using BB.Assets;
using BB.Features.Infra;
using BB.MonosyneExt.Utils;
using BB.UI.ScrollBehavior;
using Monosyne;
using Monosyne.Content;
using Monosyne.MVC;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;

namespace BB.Features.Passport.Common
{
	public abstract class PaginalPopupBase<T> : Popup<T>, ITableView
	{
		private readonly IPaginator _paginator;
		private readonly PaginalScrollBehavior _scrollBehavior;
		protected readonly TableNode TableNode;

		/// <summary>
		/// The default swipe handler is sized from the screen resolution height.
		/// </summary>
		protected PaginalPopupBase(ContainerNode rootNode, IHierarchicContentManager contentManager, ScreenSettings screenSettings)
			: this(rootNode, contentManager, 
				new SwipeHandler(screenSettings.ResolutionHeight))
		{
			
		}

		protected PaginalPopupBase(ContainerNode rootNode, IHierarchicContentManager contentManager, ISwipeHandler swipeHandler) : base(rootNode, contentManager)
		{
			TableNode = new TableNode(rootNode.Game);
			_paginator = new Paginator();

			_scrollBehavior = new PaginalScrollBehavior(rootNode.GetFramePulse(), _paginator, swipeHandler);

			// A scroll start refreshes the buttons before subclasses hear of it, so visibility
			// already reflects the target page.
			_scrollBehavior.ScrollStarted += ScrollBehaviorOnScrollStarted;
			_scrollBehavior.ScrollFinished += ScrollBehaviorOnScrollFinished;

			TableNode.ScrollBehaviour = _scrollBehavior;
		}

		public IDataModel TableModel
		{
			get => TableNode.DataModel;
			set
			{
				TableNode.DataModel = value;
				// The default OnTableModelChanged refreshes the buttons; an override that skips
				// base leaves them stale for the new model.
				OnTableModelChanged();
			}
		}

		public void GoToPage(int pageNo)
		{
			_scrollBehavior.GoToPage(pageNo);
			UpdateButtons();
		}

		protected abstract void UpdatePreviousButtonVisibility(bool isEnabled);
		protected abstract void UpdateNextButtonVisibility(bool isEnabled);

		protected override void OnDispose()
		{
			_scrollBehavior.Dispose();

			base.OnDispose();
		}

		private void ScrollBehaviorOnScrollStarted()
		{
			UpdateButtons();
			OnScrollStarted();
		}

		private void ScrollBehaviorOnScrollFinished() => OnScrollFinished();

		/// <summary>
		/// Grows each side to a multiple of the cell count so cells divide it evenly, for example a
		/// width of 1000 with 3 columns becomes 1002, or 334 per column.
		/// </summary>
		protected static Rectangle CalculatePlaceholderSize(Rectangle rect, int columns, int rows)
		{
			int maxWidth = CalculateDimension(rect.Width, columns);
			int maxHeight = CalculateDimension(rect.Height, rows);
			return new Rectangle(rect.Position(), new Size(maxWidth, maxHeight));
		}

		/// <summary>
		/// count must be nonzero. With length 1000 and count 3, 1000 % 3 = 1, so 3 * (333 + 1) =
		/// 1002; exact multiples are returned unchanged.
		/// </summary>
		private static int CalculateDimension(int length, int count)
		{
			if (length % count != 0)
			{
				length = count * (length / count + 1);
			}

			return length;
		}

		protected void InitializeTableNode(ContainerNode tablePlaceholder, IDataViewBinding binding, ResizeMode rowResizeMode,
			ResizeMode columnResizeMode, int rowHeight = 0, int columnWidth = 0)
		{
			TableNode.Binding = binding;
			// The table takes the placeholder's size, so the placeholder must already be laid out.
			TableNode.BoundingRect = new Rectangle(tablePlaceholder.BoundingRect.Size());
			TableNode.DefaultRowResizeMode = rowResizeMode;
			
			// rowHeight and columnWidth are applied only in Fill mode; other modes ignore the
			// passed values.
			if (TableNode.DefaultRowResizeMode == ResizeMode.Fill)
			{
				TableNode.DefaultRowHeight = rowHeight;
			}

			TableNode.DefaultColumnResizeMode = columnResizeMode;
			
			if (TableNode.DefaultColumnResizeMode == ResizeMode.Fill)
			{
				TableNode.DefaultColumnWidth = columnWidth;
			}
			
			tablePlaceholder.AddChild(TableNode);
		}

		protected virtual void OnTableModelChanged() => UpdateButtons();

		protected virtual void OnPreviousButtonClicked()
		{
		}

		protected virtual void OnNextButtonClicked()
		{
		}

		protected virtual void OnScrollStarted()
		{
		}
		
		protected virtual void OnScrollFinished()
		{
		}

		protected virtual void OnButtonsUpdated(bool isAnyEnabled)
		{
		}

		protected void PreviousButtonOnClicked()
		{
			// Scrolls first, then runs the subclass hook.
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

		private void UpdateButtons()
		{
			UpdatePreviousButtonVisibility(_paginator.CanShowPrevious);
			UpdateNextButtonVisibility(_paginator.CanShowNext);
			// The hook receives false only when neither direction is available, for example when
			// everything fits on one page.
			OnButtonsUpdated(_paginator.CanShowPrevious || _paginator.CanShowNext);
		}
	}
}
