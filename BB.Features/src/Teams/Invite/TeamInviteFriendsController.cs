/*
 * Runs the team invite-friends popup. It loads friends from the teams service in batches, shows
 * them in a paged scrollable list, lets the user select eligible friends and sends invites for the
 * selection. OnInitialize builds the popup and table model. OnStart loads the first batch, then
 * awaits the shown popup and completes when that returns. Paging requests, search input and
 * friend-list events all lead to UpdateViewAsync, which refetches a batch at an offset and
 * reapplies the list or search view. When every friend fits in one batch, search filters the
 * loaded friends locally; otherwise it sends a server query when the search button is pressed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.SocialNetwork.Friends.Events;
using BB.Features.Teams.Common;
using BB.Features.Teams.Common.Analytics;
using BB.Features.Teams.Common.Communication;
using BB.Features.Teams.Common.Events;
using BB.Features.Teams.Invite.Models;
using BB.Features.Teams.Invite.View;
using BB.Features.Teams.Notifications.Models;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.Notifications;
using BB.UI.ShowingBehavior;
using Core;
using DynamicConfig;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Features.Teams.Invite
{
    public class TeamInviteFriendsController : ControllerWithResultBase
    {
        #region Constants

        /// <summary>
        /// Fallback batch size when the dynamic config has no value; OnInitialize later raises it
        /// to at least the number of visible list elements.
        /// </summary>
        private const int DefaultPreloadSize = 100;

        /// <summary>
        /// Minimum trimmed length of a remote search query; shorter input shows the limitation hint
        /// instead of searching.
        /// </summary>
        private const int DefaultSearchTextLimit = 3;

        #endregion

        #region Nested types

        /// <summary>
        /// Extra input for this controller: the level a friend must reach to join, checked
        /// alongside the teams unlock level.
        /// </summary>
        public sealed class Parameters
        {
            #region Fields

            public readonly int MinLevelToJoin;

            #endregion

            #region Constructors

            public Parameters(int minLevelToJoin)
            {
                MinLevelToJoin = minLevelToJoin;
            }

            #endregion
        }

        #endregion

        #region Fields

        private readonly ITeamsCommunicationService _teamsCommunicationService;

        private readonly IBsnFriendsEventProducer _bsnFriendsEventProducer;

        private readonly IShowPopupCommand _showPopupCommand;

        private readonly ITeamInviteFriendsViewFactory _viewFactory;

        /// <summary>
        /// Ids chosen for invitation, kept across paging, searching and reloads so SetFriendsModel
        /// can restore each row's selected state.
        /// </summary>
        private readonly List<string> _selectedUserIds;

        private readonly Parameters _parameters;

        private readonly ITeamsSettings _teamsSettings;

        private readonly IOverlayFactory _overlayFactory;

        private readonly ITeamNavigationCancellationTokenSourceProvider _navigationCancellationTokenSourceProvider;

        private readonly ITeamsAnalytics _teamsAnalytics;

        private readonly ITeamsEventDispatcher _teamsEventDispatcher;

        private ITeamInviteFriendsPopup _popup;

        /// <summary>
        /// Number of friends requested per server call; the paging offsets are computed from it.
        /// </summary>
        private int _preloadBatchSize;

        /// <summary>
        /// Index of the first friend in the currently loaded batch; it changes only when a fetch
        /// succeeds.
        /// </summary>
        private int _offset;

        private SearchMode _searchMode;

        /// <summary>
        /// True when the total friend count exceeds one batch, so search must go to the server; it
        /// is recalculated only after loads made in List mode.
        /// </summary>
        private bool _remoteSearch;

        /// <summary>
        /// Last remote query submitted with the search button; it is sent only while in Search mode
        /// with remote search enabled.
        /// </summary>
        private string _searchText;

        /// <summary>
        /// Set when the list shows search results, so switching back to List mode must restore the
        /// full list from offset 0.
        /// </summary>
        private bool _listDirty;

        private TeamInviteFriendsTableModel _dataModel;

        /// <summary>
        /// Last successful server response; local search filters a copy and never replaces it.
        /// </summary>
        private TeamInviteFriendsModel _inviteFriendsModel;

        private ITeamInviteFriendsTeamMemberTooltip _teamMemberTooltip;

        /// <summary>
        /// Unfiltered friend count shown in the label. It is set only by the first load and
        /// afterwards adjusted by friend added or unfriended events.
        /// </summary>
        private int _totalCount;

        #endregion

        #region Constructors

        public TeamInviteFriendsController(
            ITeamsCommunicationService teamsCommunicationService,
            IBsnFriendsEventProducer bsnFriendsEventProducer,
            IShowPopupCommand showPopupCommand,
            ITeamInviteFriendsViewFactory viewFactory,
            IDynamicConfig dynamicConfig,
            Parameters parameters,
            ITeamsSettings teamsSettings,
            IOverlayFactory overlayFactory,
            ITeamNavigationCancellationTokenSourceProvider navigationCancellationTokenSourceProvider,
            ITeamsAnalytics teamsAnalytics,
            ITeamsEventDispatcher teamsEventDispatcher)
        {
            _teamsCommunicationService = teamsCommunicationService;
            _bsnFriendsEventProducer = bsnFriendsEventProducer;
            _showPopupCommand = showPopupCommand;
            _viewFactory = viewFactory;
            _parameters = parameters;
            _teamsSettings = teamsSettings;
            _overlayFactory = overlayFactory;
            _navigationCancellationTokenSourceProvider = navigationCancellationTokenSourceProvider;
            _teamsAnalytics = teamsAnalytics;
            _teamsEventDispatcher = teamsEventDispatcher;
            _selectedUserIds = new List<string>();

            // If the key is missing, the fallback is applied here; either value can still be
            // raised in OnInitialize.
            if (!dynamicConfig.TryGet("teams:preload_batch_size", out _preloadBatchSize))
            {
                _preloadBatchSize = DefaultPreloadSize;
            }
        }

        #endregion

        #region Overrides

        protected override void OnInitialize()
        {
            _popup = _viewFactory.CreateTeamInvitePopup();
            _dataModel = new TeamInviteFriendsTableModel(_popup.ScrollableListComponent.VisibleColumnsCount);
            _popup.ScrollableListComponent.SetDataModel(_dataModel);

            _searchMode = SearchMode.List;
            // A batch smaller than the visible area could not fill the screen, so it is raised to
            // at least VisibleElementsCount.
            _preloadBatchSize = Math.Max(_preloadBatchSize, _popup.ScrollableListComponent.VisibleElementsCount);
            _teamMemberTooltip = _viewFactory.CreateTeamInviteFriendsTeamMemberTooltip();
        }

        protected override async void OnStart()
        {
            _bsnFriendsEventProducer.Triggered += OnFriendsUpdate;

            // First load at offset 0 is the only call that sets _totalCount from the server.
            var operation = await UpdateFriendsModelAsync(0, true, StopToken);

            // If the first load fails, the popup is never shown and the controller goes straight
            // on to finish.
            if (operation.IsCompleted)
            {
                UpdateViewState(SearchMode.List);

                _popup.SetDisclaimerLabelVisibility(_teamsSettings.IsInvitationDisclaimerEnabled);

                _popup.SelectClicked += OnSelectClicked;
                _popup.SearchComponent.SearchTextChanged += OnSearchTextChanged;
                _popup.SearchComponent.SearchClicked += OnSearchClicked;
                _popup.SearchComponent.CancelSearchClicked += OnCancelSearchClicked;
                _popup.InviteClicked += OnInviteClicked;

                // The popup closes when either the team navigation close token or this
                // controller's stop token is cancelled.
                using (var tokenSource = CancellationTokenSource.CreateLinkedTokenSource(_navigationCancellationTokenSourceProvider.ClosePopupTokenSource.Token, StopToken))
                {
                    await _showPopupCommand.ShowPopupAsync(_popup, ViewContext, tokenSource.Token, new TeamsShowingBehavior());
                }
            }

            if (IsControllerDead)
            {
                Cancel();
                return;
            }

            Complete(Unit.Nothing);
        }

        protected override void OnStop()
        {
            _popup.SearchComponent.HideSoftInput();

            _popup.SelectClicked -= OnSelectClicked;
            _popup.SearchComponent.SearchTextChanged -= OnSearchTextChanged;
            _popup.SearchComponent.SearchClicked -= OnSearchClicked;
            _popup.SearchComponent.CancelSearchClicked -= OnCancelSearchClicked;
            _popup.InviteClicked -= OnInviteClicked;

            // The table model's paging events are subscribed only at the end of
            // UpdateFriendsModelAsync, so they are removed here separately from the popup events.
            _dataModel.PreviousDataRequired -= OnPreviousDataRequired;
            _dataModel.NextDataRequired -= OnNextDataRequired;

            _bsnFriendsEventProducer.Triggered -= OnFriendsUpdate;
        }

        protected override void OnDispose()
        {
            _popup.Dispose();
            _teamMemberTooltip.Dispose();
        }

        #endregion

        #region Private area

        private async Task<IOperationResult> UpdateFriendsModelAsync(int offset, bool updateTotalCount, CancellationToken token)
        {
            // Paging events are detached while a request is in flight so scrolling cannot start
            // overlapping fetches; they are reattached on both success and failure.
            _dataModel.PreviousDataRequired -= OnPreviousDataRequired;
            _dataModel.NextDataRequired -= OnNextDataRequired;

            string search = null;

            // The query text is sent only in Search mode with remote search enabled; local search
            // and List mode always fetch the unfiltered list.
            if (_searchMode == SearchMode.Search && _remoteSearch)
            {
                search = _searchText;
            }

            using (var childContext = ViewContext.CreateChild())
            {
                var operation = await _teamsCommunicationService.GetInviteFriendsAsync(offset, _preloadBatchSize, search, childContext, StopToken);

                if (operation.IsCompleted)
                {
                    _inviteFriendsModel = operation.Result;
                    _offset = offset;

                    if (updateTotalCount)
                    {
                        _totalCount = _inviteFriendsModel.TotalCount;
                    }

                    if (_searchMode == SearchMode.List)
                    {
                        // Remote search is needed only when the server holds more friends than one
                        // batch. For example, with a batch of 100, a total of 250 enables it and
                        // 80 does not. It is not recalculated from search results.
                        _remoteSearch = _inviteFriendsModel.TotalCount > _preloadBatchSize;
                    }

                    SetFriendsModel(_offset, _inviteFriendsModel);

                    _popup.SetAvailableSpotsCount(_inviteFriendsModel.AvailableSpotCount);

                    await _popup.ScrollableListComponent.AlignContentOffsetAsync(token);
                }
                else
                {
                    // On failure, the list scrolls back to the last loaded offset so the view
                    // stays on data that is actually present.
                    if (_inviteFriendsModel != null)
                    {
                        _popup.ScrollableListComponent.ScrollListToCenter(_offset);
                    }

                    DispatchBubblingEvent(new GetFriendsV2OperationClosedEvent());
                }

                _dataModel.PreviousDataRequired += OnPreviousDataRequired;
                _dataModel.NextDataRequired += OnNextDataRequired;

                return operation;
            }
        }

        /// <summary>
        /// Picks the next window so it overlaps what is on screen. For example, with _offset 0,
        /// batch 100, 10 visible elements, 3 columns and index 98, 98 % 3 = 2, so the new offset is
        /// 0 + 100 - 10 - 2 = 88.
        /// </summary>
        private void OnNextDataRequired(int index)
        {
            var columnsCount = _popup.ScrollableListComponent.VisibleColumnsCount;
            var visibleRowsCount = _popup.ScrollableListComponent.VisibleElementsCount;
            var invisibleBeforeLastVisibleElements = index % columnsCount;
            var offset = _offset + _preloadBatchSize - visibleRowsCount - invisibleBeforeLastVisibleElements;

            UpdateView(offset);
        }

        /// <summary>
        /// Picks the previous window ending just past the visible area. For example, with _offset
        /// 200, batch 100, 10 visible elements and 3 columns, 100 % 3 = 1, so the new offset is 200
        /// - 100 + 10 + 1 = 111.
        /// </summary>
        private void OnPreviousDataRequired(int index)
        {
            var columnsCount = _popup.ScrollableListComponent.VisibleColumnsCount;
            var visibleRowsCount = _popup.ScrollableListComponent.VisibleElementsCount;
            var invisibleAfterLastVisibleElements = _preloadBatchSize % columnsCount;
            var offset = _offset - _preloadBatchSize + visibleRowsCount + invisibleAfterLastVisibleElements;

            UpdateView(offset);
        }

        private async void UpdateView(int offset)
        {
            // A negative offset near the top is clamped to 0. If the clamped value equals the
            // current offset, such as at the very start of the list, no fetch is made.
            offset = Math.Max(offset, 0);

            if (offset == _offset)
            {
                return;
            }

            await UpdateViewAsync(offset, StopToken);

            if (IsControllerAlive && !StopToken.IsCancellationRequested)
            {
                // The table model is invalidated only if the controller is still alive and not
                // stopping, because the view may already be gone.
                _dataModel.Invalidate();
            }
        }

        private void SetFriendsModel(int offset, TeamInviteFriendsModel model)
        {
            if (model.Friends.Length > 0)
            {
                var friends = model.Friends;
                var fun = new TeamInviteFriendsTemplateModel[friends.Length];

                for (var i = 0; i < friends.Length; i++)
                {
                    // Joinability depends only on the two level checks. A selectable friend must
                    // also not already be in the team, so the template is given both flags
                    // separately.
                    var teamsLevelReached = friends[i].Level >= _teamsSettings.UnlockLevel;
                    var teamsMinLevelReached = friends[i].Level >= _parameters.MinLevelToJoin;
                    var isInTeam = model.TeamMembersIds.Contains(friends[i].Profile.UserId);

                    var isFriendSelectable = teamsLevelReached && teamsMinLevelReached && !isInTeam;

                    fun[i] = new TeamInviteFriendsTemplateModel(friends[i].Level, friends[i].FrameId, friends[i].Profile, isFriendSelectable, teamsLevelReached && teamsMinLevelReached);
                    fun[i].IsSelected = _selectedUserIds.Contains(fun[i].Profile.UserId);
                }

                // In local search, model.TotalCount is the filtered match count, while the friends
                // label below always shows the unfiltered _totalCount.
                _dataModel.SetData(offset, fun, model.TotalCount);

                _popup.SetSelectedUsersCount(_selectedUserIds.Count);
                _popup.SetFriendsCount(_totalCount);

                if (_selectedUserIds.Count == 0)
                {
                    _popup.DisableInviteButton();
                }

                _popup.ShowFriendsCountIndication();
            }
            else
            {
                // When there are no friends, the data is cleared instead of being set; the count
                // labels and invite button are left unchanged here.
                _dataModel.ClearData();
            }

            _popup.ScrollableListComponent.SetDataModel(_dataModel);
        }

        /// <summary>
        /// Other event types change no counter but still reload the current batch.
        /// </summary>
        private async void OnFriendsUpdate(BsnFriendsEventType eventType, string _)
        {
            switch (eventType)
            {
                case BsnFriendsEventType.Added:
                    _totalCount++;
                    _popup.ShowFriendsCountIndication();
                    break;

                case BsnFriendsEventType.Unfriended:

                    _totalCount--;

                    if (_totalCount == 0)
                    {
                        _popup.HideFriendsCountIndication();
                    }

                    break;
            }

            await UpdateViewAsync(_offset, StopToken);

            _popup.SetFriendsCount(_totalCount);
        }

        private async Task UpdateViewAsync(int offset, CancellationToken token)
        {
            IOperationResult operation;

            // The search box, list overlay and loading bar are released when the request ends,
            // whether it succeeds or fails.
            using (_popup.SearchComponent.DisableSearchComponent())
            using (_popup.ScrollableListComponent.ShowLoadingOverlay(true))
            using (_popup.LoadingBarComponent.ShowLoadingComponent())
            {
                // Passes false, so reloads never overwrite _totalCount with the server total,
                // which may be a search result count.
                operation = await UpdateFriendsModelAsync(offset, false, token);
            }

            if (IsControllerDead)
            {
                return;
            }

            if (operation.IsCompleted)
            {
                // After a successful reload, the current mode's view is reapplied, which can
                // re-filter local search or restore a dirty list.
                UpdateViewState(_searchMode);
            }
        }

        private void UpdateViewState(SearchMode searchMode)
        {
            // The soft keyboard is hidden only when leaving Search for List mode, before
            // _searchMode is overwritten.
            if (_searchMode == SearchMode.Search && searchMode == SearchMode.List)
            {
                _popup.SearchComponent.HideSoftInput();
            }

            _searchMode = searchMode;

            switch (searchMode)
            {
                case SearchMode.List:
                    UpdateListView();
                    break;

                case SearchMode.Search:
                    UpdateSearchView();
                    break;
            }
        }

        private async void UpdateListView()
        {
            if (_remoteSearch)
            {
                _popup.SearchComponent.ShowSearchButton();
            }
            else
            {
                _popup.SearchComponent.HideSearchButton();
            }

            // Restores the full list if a search left it filtered. The emptiness check below then
            // reads _inviteFriendsModel, which a remote restore has just refetched.
            await HandleDirtyListAsync();

            _popup.SearchComponent.HideSearchLimitation();

            var listHasData = _inviteFriendsModel.TotalCount > 0;

            if (listHasData)
            {
                _popup.SearchComponent.EnableSearch();
                _popup.SetEmptyNotification();
            }
            else
            {
                _popup.SearchComponent.SetNothingToSearch();
                _popup.SetNoFriendsNotification();
                _popup.DisableInviteButton();
            }
        }

        private async Task HandleDirtyListAsync()
        {
            if (_listDirty)
            {
                // The flag is cleared before reloading because UpdateViewAsync calls back into
                // UpdateListView; this stops the reload from repeating.
                _listDirty = false;
                _offset = 0;
                _popup.ScrollableListComponent.ResetContentOffset();

                if (_remoteSearch)
                {
                    // _searchMode is already List here, so the fetch sends no query and returns
                    // the unfiltered first batch.
                    await UpdateViewAsync(0, StopToken);
                }
                else
                {
                    // Local search never replaced _inviteFriendsModel, so the cached full batch
                    // can simply be shown again.
                    SetFriendsModel(0, _inviteFriendsModel);
                }
            }
        }

        private void UpdateSearchView()
        {
            if (_remoteSearch)
            {
                UpdateRemoteSearchView();
                return;
            }

            UpdateLocalSearchView();
        }

        /// <summary>
        /// Runs on every text change in local mode, filtering the loaded batch in memory without
        /// any server call.
        /// </summary>
        private void UpdateLocalSearchView()
        {
            _popup.SearchComponent.SetLocalSearch();
            _listDirty = true;

            var search = _popup.SearchComponent.SearchText.Trim();
            var model = FilterFriendsByName(_inviteFriendsModel, search);

            if (model.Friends.Length > 0)
            {
                _popup.SetEmptyNotification();
            }
            else
            {
                _popup.SetNoResultsNotification();
            }

            _popup.ScrollableListComponent.ResetContentOffset();
            SetFriendsModel(0, model);
        }

        /// <summary>
        /// Only prepares the search UI. The server query runs when the search button is pressed,
        /// after which _inviteFriendsModel holds the result count used below.
        /// </summary>
        private void UpdateRemoteSearchView()
        {
            _popup.SearchComponent.SetRemoteSearch();
            _popup.SearchComponent.HideSearchLimitation();
            _popup.SearchComponent.EnableSearchButton();

            var listHasData = _inviteFriendsModel.TotalCount > 0;

            if (listHasData)
            {
                _popup.SetEmptyNotification();
                return;
            }

            _popup.SetNoResultsNotification();
        }

        private TeamInviteFriendsModel FilterFriendsByName(TeamInviteFriendsModel model, string suggestion)
        {
            var friends = model.Friends.Where(f => ContainsText(f.Profile.UserName, suggestion)).ToArray();
            // The filtered copy reports its match count as the total so the table sizes itself to
            // the results.
            return new TeamInviteFriendsModel(friends, model.TeamMembersIds, friends.Length, 0);
        }

        private static bool ContainsText(string source, string text)
        {
            // An empty query matches every name, because IndexOf returns 0 for an empty string.
            return source.IndexOf(text, StringComparison.InvariantCultureIgnoreCase) >= 0;
        }

        private async void OnSearchClicked()
        {
            _popup.SearchComponent.HideSoftInput();

            var searchText = _popup.SearchComponent.SearchText.Trim();

            // For example, "  ab " trims to "ab", which has 2 characters and is below the limit of
            // 3, so no request is made.
            if (searchText.Length < DefaultSearchTextLimit)
            {
                _popup.SearchComponent.ShowSearchLimitation();
                _popup.SearchComponent.DisableSearchButton();
                return;
            }

            _popup.SearchComponent.DisableSearchButton();

            // The list is marked dirty so clearing the search later reloads the unfiltered list.
            _listDirty = true;
            _searchText = searchText;

            await ResetAndUpdateViewAsync();
        }

        private void OnSearchTextChanged(string text)
        {
            text = text.Trim();
            var isSearchEmpty = string.IsNullOrEmpty(text);

            // A trimmed non-empty text enters Search mode, and empty text returns to List mode,
            // which restores a dirty list.
            var searchMode = text.Length > 0 ? SearchMode.Search : SearchMode.List;

            if (_remoteSearch && isSearchEmpty)
            {
                // Clearing the box with remote search on drops the submitted query, so later
                // fetches return to the unfiltered list.
                _searchText = null;
            }

            UpdateViewState(searchMode);
        }

        private async Task ResetAndUpdateViewAsync()
        {
            _offset = 0;

            await UpdateViewAsync(0, StopToken);

            if (IsControllerDead)
            {
                return;
            }

            // Scrolling is reset only after the new data arrives, and only if the controller is
            // still alive.
            _popup.ScrollableListComponent.ResetContentOffset();
        }

        private void OnCancelSearchClicked()
        {
            _searchText = null;
            _popup.SearchComponent.HideSoftInput();
            _popup.SearchComponent.ClearSearchText();
        }

        /// <summary>
        /// Expects model.IsSelected to already hold the state the user toggled to; the id list is
        /// updated to match it.
        /// </summary>
        private async void OnSelectClicked(TeamInviteFriendsTemplateModel model, TeamInviteFriendsTemplateView view)
        {
            if (!model.IsSelectable)
            {
                SetTooltipContent(model);

                _popup.SearchComponent.HideSoftInput();

                // Popup input is blocked while the row scrolls into view, so other taps cannot act
                // during the scroll.
                using (_popup.BlockEvents())
                {
                    await _popup.ScrollableListComponent.ScrollToAsync(view, StopToken);
                }

                // Scrolling is disabled while the tooltip's position is calculated and the tooltip
                // is placed, so the row cannot move meanwhile.
                using (_popup.ScrollableListComponent.DisableScroll())
                {
                    var position = view.TeamMemberTooltipPlaceholder.CalculateRelativePosition(_popup.Content);

                    _teamMemberTooltip.ShowInRelativePosition(_popup.Content, position);
                }

                return;
            }

            if (model.IsSelected)
            {
                _selectedUserIds.Add(model.Profile.UserId);
            }
            else
            {
                _selectedUserIds.Remove(model.Profile.UserId);
            }

            view.ShowSelectAnimation();

            if (_selectedUserIds.Count > 0)
            {
                _popup.EnableInviteButton();
            }
            else
            {
                _popup.DisableInviteButton();
            }

            _popup.SetSelectedUsersCount(_selectedUserIds.Count);
        }

        /// <summary>
        /// Checks in a fixed order: the teams unlock level first, then the join level, then team
        /// membership. Only the first reason that applies is shown.
        /// </summary>
        private void SetTooltipContent(TeamInviteFriendsTemplateModel model)
        {
            if (model.Level < _teamsSettings.UnlockLevel)
            {
                _teamMemberTooltip.SetUnlockTeamsLevel(_teamsSettings.UnlockLevel);
                return;
            }

            if (model.Level < _parameters.MinLevelToJoin)
            {
                _teamMemberTooltip.SetMinJoinLevel(_parameters.MinLevelToJoin);
                return;
            }

            var isInTeam = _inviteFriendsModel.TeamMembersIds.Contains(model.Profile.UserId);

            if (isInTeam)
            {
                _teamMemberTooltip.SetFriendInTeam();
            }
        }

        private async void OnInviteClicked()
        {
            // The analytics event is sent on every click, before the request and regardless of its
            // outcome.
            _teamsAnalytics.SendTeamInviteScreenInviteButtonClicked();

            // An invisible overlay blocks input while the invite request is in flight.
            using (_overlayFactory.Show(ViewContext, OverlaySettings.InvisibleOverlay))
            using (var childContext = ViewContext.CreateChild())
            {
                // Sends every selected id, including friends picked on other pages or in earlier
                // searches.
                var operation = await _teamsCommunicationService.InviteFriendsAsync(_selectedUserIds.ToArray(), childContext, StopToken);

                if (operation.IsCompleted)
                {
                    var invitesNotificationModel = new TeamsInvitesNotificationModel(_selectedUserIds.Count);
                    // On failure, nothing is dispatched and the popup stays open with the
                    // selection kept.
                    _teamsEventDispatcher.DispatchInvitesNotificationReceived(invitesNotificationModel);

                    _popup.DoClose(Unit.Nothing);
                }
            }
        }

        #endregion
    }
}
