/*
 * Drives the friend-selection popup and completes with the user ids of the friends left selected.
 * The full list passed in is kept, while a current list holds the subset whose names match the
 * search text. Clicks, select-all and search act on that current list and set the Selected flags
 * of the shared view models, so choices survive a change of search. OnInitialize creates the view,
 * OnStart wires the events and awaits the popup, and OnStop unhooks the events and disposes the
 * view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Commands;
using BB.Controllers;
using BB.Features.Bsn.SyncFbFriends.Models;
using BB.Features.Bsn.SyncFbFriends.Views;
using BB.Features.SocialNetwork.Friends.Analytics;
using BB.Utils;

namespace BB.Features.Bsn.SyncFbFriends
{
    public class SyncFbFriendsPopupController : ControllerWithResultBase<string[]>
    {
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly List<FriendToSyncViewModel> _allFriends;
        private readonly IBingoSocialRelationsAnalytics _bingoSocialRelationsAnalytics;
        private readonly ISyncFbFriendsViewsFactory _viewsFactory;
        /// <summary>
        /// Null until OnInitialize runs, which is why OnStop checks it before unsubscribing.
        /// </summary>
        private ISyncFbFriendsPopup _friendsView;
        /// <summary>
        /// Starts as the same list instance as _allFriends and is replaced by a new filtered list
        /// on each search. The items are shared between both lists.
        /// </summary>
        private List<FriendToSyncViewModel> _currentFriends;
        

        public SyncFbFriendsPopupController(IShowPopupCommand showPopupCommand, List<FriendToSyncViewModel> friendsList,
            IBingoSocialRelationsAnalytics bingoSocialRelationsAnalytics, ISyncFbFriendsViewsFactory viewsFactory)
        {
            _showPopupCommand = showPopupCommand;
            _allFriends = friendsList;
            _bingoSocialRelationsAnalytics = bingoSocialRelationsAnalytics;
            _currentFriends = _allFriends;
            _viewsFactory = viewsFactory;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
            _friendsView = _viewsFactory.CreateSyncFbFriendsPopup();
        }

        protected override async void OnStart()
        {
            // Pushes the initial rows and the selected/total counter to the view before the popup
            // is shown.
            OnSelectionChanged();

            _friendsView.SearchChanged += OnSearchChanged;
            _friendsView.OnUserClicked += OnUserClicked;
            _friendsView.SelectAllClicked += OnSelectAllClicked;
            _friendsView.Shown += OnShown;
            _friendsView.SyncClicked += OnSyncClicked;

            // OnStart is async void, so Complete or Cancel runs after this await finishes, not
            // when OnStart returns.
            var operation = await _showPopupCommand.ShowPopupAsync(_friendsView, ViewContext, StopToken);

            if (operation.IsCompleted)
            {
                // Only friends in the current filtered list are returned, so a selected friend
                // hidden by the search is left out. For example, with Ann and Bob selected and the
                // search "an", only Ann's id is returned.
                Complete(_currentFriends.Where(x => x.Selected).SelectArray(x => x.UserId));
            }
            else
            {
                Cancel();
            }
        }

        protected override void OnStop()
        {
            if (_friendsView != null)
            {
                _friendsView.SearchChanged -= OnSearchChanged;
                _friendsView.OnUserClicked -= OnUserClicked;
                _friendsView.SelectAllClicked -= OnSelectAllClicked;
                _friendsView.Shown -= OnShown;
                _friendsView.SyncClicked -= OnSyncClicked;
                _friendsView.Dispose();
            }
        }

        protected override void OnDispose()
        {
        }

        private void OnSyncClicked()
        {
            _bingoSocialRelationsAnalytics.SyncFriendsButtonClicked();
        }
        private void OnShown()
        {
            _bingoSocialRelationsAnalytics.OpenSyncPopupImpression();
        }

        private void OnSearchChanged(string searchString)
        {
            // Case-insensitive substring match on Name. An empty search string matches every name,
            // because IndexOf returns 0 for it.
            _currentFriends = _allFriends.Where(x => x.Name.IndexOf(searchString, StringComparison.OrdinalIgnoreCase) >= 0).ToList();

            SetupSelectAll();

            OnSelectionChanged();
        }

        private void OnUserClicked(int index)
        {
            // The index is a position in the filtered list. Only the select-all button and counter
            // are updated here, not the row data.
            _currentFriends[index].Selected = !_currentFriends[index].Selected;

            SetupSelectAll();
        }

        private void SetupSelectAll()
        {
            // The count check stops an empty search result from showing as all selected, since All
            // returns true on an empty list.
            _friendsView.SetupSelectAllButton(_currentFriends.All(x => x.Selected) && _currentFriends.Count != 0);
            _friendsView.SelectedFriendsText(_currentFriends.Count(x => x.Selected), _currentFriends.Count);
        }

        private void OnSelectAllClicked()
        {
            // If any visible friend is unselected, every visible friend becomes selected;
            // otherwise all visible friends are cleared. Friends hidden by the search keep their
            // state.
            var all = _currentFriends.Any(x => !x.Selected);
            foreach (var model in _currentFriends)
            {
                model.Selected = all;
            }

            OnSelectionChanged();
        }

        /// <summary>
        /// Redraws the rows and the counter. For example, 2 selected out of 5 visible friends
        /// passes (2, 5).
        /// </summary>
        private void OnSelectionChanged()
        {
            _friendsView.UpdateData(_currentFriends);
            _friendsView.SelectedFriendsText(_currentFriends.Count(x => x.Selected), _currentFriends.Count);
        }
    }
}
