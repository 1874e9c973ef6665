/*
 * Cycles through info pages one at a time inside a container node it creates itself. Pages are
 * added in order, each also becoming a child of that container. ShowNextPage hides the current
 * page, advances the index and wraps to the first page after the last.
 */
using System.Collections.Generic;
using BB.Assets;
using Monosyne;
using Monosyne.Scene.V3;
using ContentViewExtensions = BB.Assets.ContentViewExtensions;

namespace BB.Features.Piggy.Common.Views.MainPopup
{
    // Вспомогательный класс для навигации
    class PiggyInfoPagesView : ContentViewBase, IPiggyInfoPagesView
    {
        public override ContainerNode Content { get; }
        public IReadOnlyList<IPiggyInfoPageView> Pages => _pages;

        private int _currentPageIndex;
        private List<IPiggyInfoPageView> _pages;

        public PiggyInfoPagesView(Game game)
        {
            // -1 means no page shown yet, so the first ShowNextPage skips the hide and shows page
            // 0.
            _currentPageIndex = -1;
            Content = new ContainerNode(game);
            _pages = new List<IPiggyInfoPageView>();
        }

        public void AddPage(IPiggyInfoPageView page)
        {
            _pages.Add(page);
            Content.AddChild(page);
        }

        public void ShowNextPage()
        {
            if (_currentPageIndex >= 0)
                _pages[_currentPageIndex].Hide();

            // With 3 pages the index runs 0, 1, 2 and then back to 0. With no pages the index
            // becomes 0 and the list access below throws, so AddPage must be called first.
            _currentPageIndex = _currentPageIndex < _pages.Count - 1
                ? _currentPageIndex + 1
                : 0;

            _pages[_currentPageIndex].Show();
        }
    }
}
