/*
 * A paged popup that lays out pattern views in grids. SetupPopup sets the title and subtitle and
 * splits the views into pages of at most the configured per-page count. Each page gets its own
 * grid, filled using a fixed row template chosen by that page's view count. Showing resets to the
 * first page, and the arrow buttons step through pages while switching their on/off states at the
 * ends. Each page change detaches the previous grid and attaches the new one. When there is more
 * than one page, each view also plays its reveal animation with a random delay from the configured
 * range.
 */
using BB.Assets;
using BB.Bingo.RoomModules.BingoPatterns.Common;
using BB.Bingo.RoomModules.BingoPatterns.Common.Models;
using BB.Bingo.RoomModules.BingoPatterns.PatternsAnimation.Views;
using BB.Features.Rewards.UIControls.GridLayout;
using BB.Features.Utils;
using BB.Features.Views.Generic;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne;
using Monosyne.Components;
using Monosyne.Layouts.Segments;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using System;
using System.Collections.Generic;
using System.Linq;

#nullable enable
namespace BB.Bingo.RoomModules.BingoPatterns.PatternsPresentation.Views
{
	internal class BingoPatternsPopup : PopupWithFrame<PatternsPopupResult>, IBingoPatternsPopup
	{
		/// <summary>
		/// Keys are the number of views on a page and values the views per row; for example, 7
		/// views become rows of 4 and 3. A page with more than 15 views has no entry, and the
		/// lookup throws KeyNotFoundException.
		/// </summary>
		private static readonly Dictionary<int, IGridTemplate> PatternsGridTemplatesMap = new Dictionary<int, IGridTemplate>
		{
			{
				1,
				new GridTemplate(new int[] { 1 })
			},
			{
				2,
				new GridTemplate(new int[] { 2 })
			},
			{
				3,
				new GridTemplate(new int[] { 3 })
			},
			{
				4,
				new GridTemplate(new int[] { 2, 2 })
			},
			{
				5,
				new GridTemplate(new int[] { 3, 2 })
			},
			{
				6,
				new GridTemplate(new int[] { 3, 3 })
			},
			{
				7,
				new GridTemplate(new int[] { 4, 3 })
			},
			{
				8,
				new GridTemplate(new int[] { 4, 4 })
			},
			{
				9,
				new GridTemplate(new int[] { 3, 3, 3 })
			},
			{
				10,
				new GridTemplate(new int[] { 3, 4, 3 })
			},
			{
				11,
				new GridTemplate(new int[] { 4, 4, 3 })
			},
			{
				12,
				new GridTemplate(new int[] { 4, 4, 4 })
			},
			{
				13,
				new GridTemplate(new int[] { 5, 5, 3 })
			},
			{
				14,
				new GridTemplate(new int[] { 5, 5, 4 })
			},
			{
				15,
				new GridTemplate(new int[] { 5, 5, 5 })
			}
		};

		private readonly MultilineBitmapTextNode _subtitle;
		private readonly ControlNode _patternsPlaceholder;
		private readonly ControlNode _spacingBounds;
		private readonly ControlNode _cardBounds;
		private readonly ButtonNode _previousButton;
		private readonly ButtonNode _nextButton;
		/// <summary>
		/// These three values are copied from config once, at construction, so later config changes
		/// do not reach this popup.
		/// </summary>
		private readonly int _patternsCountPerPage;
		private readonly int _showPatternsMinDelayMs;
		private readonly int _showPatternsMaxDelayMs;
		private readonly Random _random;

		/// <summary>
		/// Starts empty so that disposal before SetupPopup has no pages to tear down.
		/// </summary>
		private BingoPatternPage[] _pages;
		private GridLayoutControl? _activeGrid;
		private int _pageIndex;

		public BingoPatternsPopup(ContainerNode rootNode, Monosyne.Content.IHierarchicContentManager contentManager, IUiFactory uiFactory, IBingoPatternsInfoProvider bingoPatternsInfoProvider, IPopupKeyboardSettings keyboardSettings)
			: base(rootNode, contentManager, uiFactory)
		{
			_random = new Random();
			_pages = Array.Empty<BingoPatternPage>();
			_subtitle = rootNode.FindByIdAndVerify<MultilineBitmapTextNode>("subtitle_txt");
			_patternsPlaceholder = rootNode.FindByIdAndVerify<ControlNode>("patterns_placeholder");
			_spacingBounds = rootNode.FindByIdAndVerify<ControlNode>("spacing_bounds");
			_cardBounds = rootNode.FindByIdAndVerify<ControlNode>("card_bounds");
			_previousButton = rootNode.FindByIdAndVerify<ButtonNode>("arrow_prev");
			_nextButton = rootNode.FindByIdAndVerify<ButtonNode>("arrow_next");
			_patternsCountPerPage = bingoPatternsInfoProvider.Config.MaxPatternsPerPage;
			_showPatternsMinDelayMs = bingoPatternsInfoProvider.Config.ShowPatternsMinDelayMs;
			_showPatternsMaxDelayMs = bingoPatternsInfoProvider.Config.ShowPatternsMaxDelayMs;
			ButtonNode mainButton = rootNode.FindByIdAndVerify<ButtonNode>("MainButton");
			// Closing through the main button completes the popup as cancelled.
			mainButton.Clicked += delegate
			{
				Cancel();
			};
			((AbstractButtonNode)mainButton).AddEnterKeyHandlerIf(keyboardSettings.HandleEnterKey);
			_previousButton.Clicked += (Action)OnPreviousButtonClicked;
			_nextButton.Clicked += (Action)OnNextButtonClicked;
		}

		public void SetupPopup(string title, string subTitle, IReadOnlyList<IBingoPatternView> patterns)
		{
			base.Title = title;
			_subtitle.FitText(subTitle);
			SetPatterns(patterns);
		}

		/// <summary>
		/// Views are disposed as they are removed. Each grid is only detached from its parent and
		/// then disposed explicitly, whether or not it is the page currently shown.
		/// </summary>
		protected override void OnDispose()
		{
			BingoPatternPage[] pages = _pages;
			for (int i = 0; i < pages.Length; i++)
			{
				BingoPatternPage page = pages[i];
				page.PatternsViews.ForEach(delegate(IBingoPatternView view)
				{
					view.RemoveFromParentSafe(ComponentRemoveMode.Dispose);
				});
				if (page.Grid.HasParent())
				{
					page.Grid.RemoveFromParent(ComponentRemoveMode.Detach);
				}
				page.Grid.Dispose();
			}
			base.OnDispose();
		}

		protected override void OnShowing()
		{
			// The first page always has previous off. Next is switched to up only when a second
			// page exists; otherwise its state is left unchanged.
			_pageIndex = 0;
			((IControlComponentHolder)_previousButton).ToState("off");
			if (_pages.Length > 1)
			{
				((IControlComponentHolder)_nextButton).ToState("up");
			}
			UpdatePage();
			base.OnShowing();
		}

		private void SetPatterns(IReadOnlyList<IBingoPatternView> patterns)
		{
			// Ceiling division. For example, 7 views at 3 per page give 7 / 3 = 2 plus 1 for the
			// remainder, so pages hold 3, 3 and 1 views.
			int pagesCount = ((patterns.Count % _patternsCountPerPage != 0) ? (patterns.Count / _patternsCountPerPage + 1) : (patterns.Count / _patternsCountPerPage));
			_pages = new BingoPatternPage[pagesCount];
			for (int i = 0; i < pagesCount; i++)
			{
				int index = i * _patternsCountPerPage;
				// Skip and Take slice out this page's views, so the last page gets the remainder.
				IBingoPatternView[] pageViews = patterns.Skip(index).Take(_patternsCountPerPage).ToArray();
				GridLayoutControl perPageGrid = CreateGrid();
				perPageGrid.Fill(pageViews.Select((IBingoPatternView v) => v.Content).Cast<AbstractNode>(), PatternsGridTemplatesMap[pageViews.Length]);
				_pages[i] = new BingoPatternPage(pageViews, perPageGrid);
			}
		}

		private void OnNextButtonClicked()
		{
			_pageIndex++;
			// Next turns off on reaching the last page, and previous is re-enabled because a page
			// now lies behind.
			if (_pageIndex == _pages.Length - 1)
			{
				((IControlComponentHolder)_nextButton).ToState("off");
			}
			((IControlComponentHolder)_previousButton).ToState("up");
			UpdatePage();
		}

		private void OnPreviousButtonClicked()
		{
			_pageIndex--;
			// Previous turns off back on the first page, and next is re-enabled because a page now
			// lies ahead.
			if (_pageIndex == 0)
			{
				((IControlComponentHolder)_previousButton).ToState("off");
			}
			((IControlComponentHolder)_nextButton).ToState("up");
			UpdatePage();
		}

		/// <summary>
		/// The previous grid is detached, not disposed, so its page can be attached again later.
		/// _activeGrid is null on the first call.
		/// </summary>
		private void UpdatePage()
		{
			((IContentView?)_activeGrid).RemoveFromParentSafe(ComponentRemoveMode.Detach);
			BingoPatternPage bingoPatternPage = _pages[_pageIndex];
			_patternsPlaceholder.AddChild(bingoPatternPage.Grid.Content);
			_activeGrid = bingoPatternPage.Grid;
			// With a single page no reveal animation is played, so its views simply appear as laid
			// out.
			if (_pages.Length > 1)
			{
				ShowRandomFillingAnimation(bingoPatternPage.PatternsViews);
			}
		}

		private void ShowRandomFillingAnimation(IBingoPatternView[] views)
		{
			foreach (IBingoPatternView view in views)
			{
				// Each view draws its own duration, so cards reappear at staggered times.
				int patternAnimationDuration = GetPatternAnimationDuration();
				view.PlayPatternAnimation(patternAnimationDuration);
			}
		}

		private int GetPatternAnimationDuration()
		{
			// Random.Next excludes the maximum, so 200 and 600 give 200 to 599 ms. A minimum above
			// the maximum makes it throw ArgumentOutOfRangeException.
			return _random.Next(_showPatternsMinDelayMs, _showPatternsMaxDelayMs);
		}

		private GridLayoutControl CreateGrid()
		{
			// Every page's grid is sized from the same placeholder, card and spacing marker nodes,
			// read at the moment the grid is created.
			Vector2D spacing = new Vector2D(_spacingBounds.BoundingRect.Width, _spacingBounds.BoundingRect.Height);
			return new GridLayoutControl(_patternsPlaceholder.BoundingRect, _cardBounds.BoundingRect, spacing, SegmentAlignMode.Center, ((GameComponent)base.Content).Game);
		}
	}
}
