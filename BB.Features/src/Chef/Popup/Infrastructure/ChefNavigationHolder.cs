/*
 * Tracks which chef popup page is shown and keeps a back-stack of pages for backward navigation.
 * Each SetCurrent call records the page being left, updates the stack, and recomputes the page a
 * back action would lead to.
 */
using BB.Features.Chef.Popup.Common;
using BB.Utils;
using System.Collections.Generic;

namespace BB.Features.Chef.Popup.Infrastructure
{
    internal class ChefNavigationHolder : IChefNavigationHolder
    {
        private static readonly ChefPage[] RootPages =
        {
            ChefPage.Main, ChefPage.Kitchen
        };

        private readonly Stack<ChefPage> _navigationHistory;

        public ChefNavigationHolder()
        {
            _navigationHistory = new Stack<ChefPage>();
        }

        public ChefPage CurrentPage { get; private set; }

        public ChefPage BackwardNavigationPage { get; private set; }

        public ChefPage PreviouslyVisitedPage { get; private set; }

        public bool IsFirstNavigation { get; private set; }

        public bool IsCurrentPageDefined => CurrentPage != ChefPage.Undefined;

        public void SetCurrent(ChefPage newPage)
        {
            if (CurrentPage == newPage)
            {
                return;
            }

            PreviouslyVisitedPage = CurrentPage;

            // Root pages empty the history, so after reaching Main or Kitchen there is no back
            // page.
            if (newPage.In(RootPages))
            {
                _navigationHistory.Clear();
            }
            else if (_navigationHistory.Count > 0 && _navigationHistory.Peek() == newPage)
            {
                _navigationHistory.Pop();
            }
            else if (CurrentPage != ChefPage.Undefined)
            {
                _navigationHistory.Push(CurrentPage);
            }

            // True only for the change away from Undefined; the early return above means a repeat
            // call with the same page alters no state.
            IsFirstNavigation = CurrentPage == ChefPage.Undefined;
            CurrentPage = newPage;
            BackwardNavigationPage = _navigationHistory.Count > 0 ? _navigationHistory.Peek() : ChefPage.Undefined;
        }
    }
}
