/*
 * Tracks the album page now shown and the page before it, and counts visits per page. From these
 * it picks the direction of each move and the page a next action should lead to. SetCurrent is the
 * only way to move; GetNext, GetCurrent and IsFirstNavigation only read the state it leaves.
 */
using System.Collections.Generic;
using BB.Utils;

namespace BB.Features.Albums.Common.Layout
{
    internal class AlbumNavigationStateHolder : IAlbumNavigationStateHolder
    {
        #region Fields

        /// <summary>
        /// Visit counter per page: the first SetCurrent for a page stores 0, and each later one
        /// adds 1.
        /// </summary>
        private readonly Dictionary<AlbumPage, int> _history;

        private NavigationState _previousPage = null;
        private NavigationState _currentPage = null;

        #endregion

        #region Constructors

        public AlbumNavigationStateHolder()
        {
            _history = new Dictionary<AlbumPage, int>();
        }

        #endregion

        #region Implementation of IAlbumNavigationProvider

        public NavigationState GetCurrent() => _currentPage;

        public NavigationState GetNext()
        {
            if (_previousPage == null)
                return NavigationState.Main;

            // Leaving Crafting that was reached from CraftingRules goes to Main rather than back
            // to CraftingRules.
            if (_currentPage.Page == AlbumPage.Crafting && _previousPage.Page == AlbumPage.CraftingRules)
                return NavigationState.Main;

            // CraftingRules opened from Main continues to Crafting instead of returning to Main.
            if (_currentPage.Page == AlbumPage.CraftingRules && _previousPage.Page == AlbumPage.Main)
                return NavigationState.Crafting;

            // For these pages the next page is the one shown before, e.g. Set opened from Main
            // leads back to Main; any other page leads to Main.
            if (_currentPage.Page.In(new[] {AlbumPage.Rules, AlbumPage.CraftingRules, AlbumPage.Crafting, AlbumPage.Set}))
            {
                return _previousPage;
            }

            return NavigationState.Main;
        }

        public NavigationDirection SetCurrent(NavigationState state)
        {
            _previousPage = _currentPage;
            _currentPage = state;
            AddToHistory(state.Page);
            return GetDirection();
        }

        #endregion

        #region Implementation of IAlbumNavigationStateHolder

        /// <summary>
        /// True only while the page has been set exactly once (stored count 0); false before any
        /// visit and from the second visit on.
        /// </summary>
        public bool IsFirstNavigation(AlbumPage page) =>
            _history.TryGetValue(page, out var count) && count < 1;

        #endregion

        #region Private Area

        private void AddToHistory(AlbumPage page)
        {
            if (_history.TryGetValue(page, out var count))
                ++count;
            _history[page] = count;
        }

        private NavigationDirection GetDirection()
        {
            if (_previousPage == null)
                return NavigationDirection.Forward;

            // Relies on the declaration order of AlbumPage: a page at or before the previous one,
            // including the same page, counts as going back.
            return _currentPage.Page <= _previousPage.Page
                ? NavigationDirection.Back
                : NavigationDirection.Forward;
        }

        #endregion
    }
}
