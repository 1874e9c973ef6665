/*
 * Runs the friends center popup: it shows the user's friends in a paged, multi-column scrolling
 * grid, offers local or server-side name search, and opens child controllers for requests, adding
 * friends, rally, a friend dialog, the Mitzy tooltip and the join tutorial. OnInitialize builds
 * the view and the grid data model. OnStart loads the first page before it wires view events and
 * shows the popup, and it completes once the popup closes. Paging, searching and friend updates
 * all pass through UpdateViewAsync and UpdateFriendsModelAsync, which refill the data model from
 * GetFriendsV2Async. Shared state (_offset, _searchMode, _remoteSearch, _searchText, _listDirty)
 * decides which page, query and list state the grid shows.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.Bsn.Invitations;
using BB.Features.Bsn.Nfc.Models;
using BB.Features.Bsn.Nfc.Views;
using BB.Features.Bsn.Nfc.Tutorial;
using BB.Features.Bsn.Notifications;
using BB.Features.Bsn.Shared.Controllers;
using BB.Features.Bsn.SyncFbFriends;
using BB.Features.Communication.Authentication;
using BB.Features.FeaturedSystem.Triggering;
using BB.Features.IdentityVerification;
using BB.Features.Inventory;
using BB.Features.SocialNetwork.Friends.Analytics;
using BB.Features.SocialNetwork.Friends.Communication;
using BB.Features.SocialNetwork.Friends.Events;
using BB.Features.SocialNetwork.Friends.Models;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.Features.InviteFriends;
using BB.Features.Session;
using BB.Features.LoadingMonitoring;
using Monosyne;
using Monosyne.MVC;
using Index = Monosyne.MVC.Index;
using BB.UI.ShowingBehavior;
using BB.Features.User.Models;
using BB.Utils;
using DynamicConfig;
using BB.Features.Tutorial;
using BB.Features.Views;
using Core;

namespace BB.Features.Bsn.Nfc.Controllers
{
	public class NewFriendsCenterController : ControllerWithResultBase<Unit>
	{
		/// <summary>
		/// Used when dynamic config has no batch size; OnInitialize still raises the batch to at
		/// least the number of visible cells.
		/// </summary>
		private const int DefaultPreloadSize = 100;
		/// <summary>
		/// Minimum trimmed length for a server-side search query; OnSearchClicked rejects shorter
		/// text, while local filtering has no minimum.
		/// </summary>
		private const int DefaultSearchTextLimit = 3;

		private readonly AuthenticationInfo _authenticationInfo;
		private readonly ISyncFbFriendsCommand _syncFriendsCommand;
		private readonly ISessionEventAggregator _sessionEventAggregator;
		private readonly INewFriendsCenterViewsFactory _viewsFactory;
		private readonly ISocialNetworkFriendsCommunicationService _communication;

		private readonly IShowPopupCommand _showPopupCommand;
		private readonly IOpenFriendInventoryCommand _openFriendInventoryCommand;
		private readonly ICreateControllerCommand _createControllerCommand;
		private readonly IInvitationsCountRepository _invitationsCountRepository;
		private readonly IBsnFriendsEventProducer _bsnFriendsEventProducer;
		private readonly IBingoSocialNetworkSettings _settings;
		private readonly IBingoSocialRelationsAnalytics _analytics;
		private readonly IFeaturedTriggeringSystem _featuredTriggeringSystem;
		private readonly IBsnNotificationsStateHolder _bsnNotificationsStateHolder;

		/// <summary>
		/// Each initializer receives this controller and the view content at the end of
		/// OnInitialize.
		/// </summary>
		private readonly INewFriendsCenterFeatureInitializer[] _newFriendsCenterFeatureInitializers;

		private readonly IBingoSocialNetworkSettings _bingoSocialNetworkSettings;

		private readonly LoadingMonitoringEventAggregator _loadingMonitoringEventAggregator;

		/// <summary>
		/// Number of friends requested per GetFriendsV2Async call; it is also the threshold that
		/// decides whether search runs on the server.
		/// </summary>
		private int _preloadBatchSize;

		private INewFriendsCenterView _newFriendsCenterView;
		private INewFriendsCenterJoinTooltip _joinTooltip;
		private NewFriendsCenterDataModel _dataModel;
		private FriendsCenterFriendsModel _friendsModel;
		/// <summary>
		/// Index of the first friend in the loaded page; it changes only after a successful fetch
		/// or when the list is reset to 0.
		/// </summary>
		private int _offset;
		private SearchMode _searchMode;
		/// <summary>
		/// Recomputed only by list-mode fetches: true when the server reports more friends than one
		/// batch holds, so not every friend is loaded locally and search must query the server.
		/// </summary>
		private bool _remoteSearch;
		/// <summary>
		/// Committed server-side query, set only by OnSearchClicked; it is cleared on cancel, or
		/// when the field is emptied while search is remote.
		/// </summary>
		private string _searchText;
		/// <summary>
		/// Set while the grid shows filtered or searched results; HandleDirtyListAsync uses it to
		/// restore the full list on return to list mode.
		/// </summary>
		private bool _listDirty;

		public NewFriendsCenterController(
			AuthenticationInfo authenticationInfo,
			ISyncFbFriendsCommand syncFriendsCommand,
			ISessionEventAggregator sessionEventAggregator,
			INewFriendsCenterViewsFactory viewsFactory,
			ISocialNetworkFriendsCommunicationService communication,
			IDynamicConfig dynamicConfig,
			IShowPopupCommand showPopupCommand,
			IOpenFriendInventoryCommand openFriendInventoryCommand,
			ICreateControllerCommand createControllerCommand,
			IInvitationsCountRepository invitationsCountRepository,
			IBsnFriendsEventProducer bsnFriendsEventProducer,
			IBingoSocialNetworkSettings settings,
			IBingoSocialRelationsAnalytics analytics,
			IFeaturedTriggeringSystem featuredTriggeringSystem,
			IBsnNotificationsStateHolder bsnNotificationsStateHolder,
			INewFriendsCenterFeatureInitializer[] newFriendsCenterFeatureInitializers,
			IBingoSocialNetworkSettings bingoSocialNetworkSettings,
			LoadingMonitoringEventAggregator loadingMonitoringEventAggregator)
		{
			_viewsFactory = viewsFactory;
			_communication = communication;
			_showPopupCommand = showPopupCommand;
			_invitationsCountRepository = invitationsCountRepository;
			_openFriendInventoryCommand = openFriendInventoryCommand;
			_createControllerCommand = createControllerCommand;
			_bsnFriendsEventProducer = bsnFriendsEventProducer;
			_authenticationInfo = authenticationInfo;
			_syncFriendsCommand = syncFriendsCommand;
			_sessionEventAggregator = sessionEventAggregator;
			_analytics = analytics;
			_settings = settings;
			_featuredTriggeringSystem = featuredTriggeringSystem;
			_bsnNotificationsStateHolder = bsnNotificationsStateHolder;
			_newFriendsCenterFeatureInitializers = newFriendsCenterFeatureInitializers;
			_bingoSocialNetworkSettings = bingoSocialNetworkSettings;
			_loadingMonitoringEventAggregator = loadingMonitoringEventAggregator;

			// TryGet fills the field through the out parameter; the default applies only when the
			// key is missing.
			if (!dynamicConfig.TryGet("new_friends_center:friends_preload_batch_size", out _preloadBatchSize))
			{
				_preloadBatchSize = DefaultPreloadSize;
			}
		}

		protected override void OnInitialize()
		{
			_newFriendsCenterView = _viewsFactory.CreateNewFriendsCenterView();
			// The data model needs the column count so it can lay friends out in rows, and later
			// so it can report each friend's column.
			_dataModel = new NewFriendsCenterDataModel(_newFriendsCenterView.ScrollableListComponent.VisibleColumnsCount);
			_newFriendsCenterView.ScrollableListComponent.SetDataModel(_dataModel);
			SetBindingData();
			_searchMode = SearchMode.List;
			// Example: config 10 with 24 visible cells gives a batch of 24, so a single page
			// always fills the screen.
			_preloadBatchSize = Math.Max(_preloadBatchSize, _newFriendsCenterView.ScrollableListComponent.VisibleElementsCount);
			_joinTooltip = _viewsFactory.CreateNewFriendsCenterJoinTooltip();
			if (_settings.IsRallyFriendsDisabled)
			{
				_newFriendsCenterView.HideRallyButton();
			}

			// Initializers run last, after the view, data model and binding exist.
			_newFriendsCenterFeatureInitializers.ForEach(i => i.Initialize(this, _newFriendsCenterView.Content));
		}

		protected override async void OnStart()
		{
			// The token is captured once so every await in this start sequence checks the same
			// stop signal.
			var token = StopToken;

			_invitationsCountRepository.Updated += OnInvitationCountChanged;
			_bsnFriendsEventProducer.Triggered += OnFriendsUpdate;

			// Seeds the requests badge from the cached count before any update event arrives.
			SetRequestAmount(_invitationsCountRepository.Count.NewInvitations);

			if (token.IsCancellationRequested)
			{
				Cancel();
				return;
			}

			// View events are wired and the popup shown only if the first page loads; on failure
			// the method falls through to Complete (or Cancel) without showing anything.
			if ((await UpdateFriendsModelAsync(0, token)).IsCompleted)
			{
				// Sets up the search component and the empty or no-friends notification for the
				// loaded model.
				UpdateViewState(SearchMode.List);
				_newFriendsCenterView.AvatarButtonClicked += OnAvatarButtonClicked;
				_newFriendsCenterView.RequestsButtonClicked += OnRequestsButtonClicked;
				_newFriendsCenterView.SearchComponent.SearchTextChanged += OnSearchTextChanged;
				_newFriendsCenterView.SearchComponent.SearchClicked += OnSearchClicked;
				_newFriendsCenterView.SearchComponent.CancelSearchClicked += OnCancelSearchClicked;
				_newFriendsCenterView.JoinButtonClicked += OnJoinButtonClicked;
				_newFriendsCenterView.AddFriendButtonClicked += OnAddFriendsButtonClicked;
				_newFriendsCenterView.MitzyButtonClicked += OnMitzyButtonClicked;
				_newFriendsCenterView.RallyButtonClicked += OnRallyButtonClicked;
				_newFriendsCenterView.Appeared += OnAppeared;
				_newFriendsCenterView.SyncButtonClicked += OnSyncButtonClicked;
				_newFriendsCenterView.ConnectButtonClicked += OnConnectButtonClicked;

				FeaturesLoadingMonitoringHelper.TrackFeatureOpened("friends_center", Canvas, _loadingMonitoringEventAggregator);
				// Awaits until the popup closes; only then does the controller complete.
				await _showPopupCommand.ShowPopupAsync(_newFriendsCenterView, ViewContext, token,
					ShowingBehaviors.DefaultNoTapOutside);
			}

			if (token.IsCancellationRequested)
			{
				Cancel();
				return;
			}

			Complete(Unit.Nothing);
		}

		protected override void OnStop()
		{
			// Detaches everything OnStart and UpdateFriendsModelAsync attached, including the data
			// model's paging events, so no handler runs after stop.
			_newFriendsCenterView.SearchComponent.HideSoftInput();

			_newFriendsCenterView.RequestsButtonClicked -= OnRequestsButtonClicked;
			_newFriendsCenterView.SearchComponent.SearchTextChanged -= OnSearchTextChanged;
			_newFriendsCenterView.SearchComponent.SearchClicked -= OnSearchClicked;
			_newFriendsCenterView.SearchComponent.CancelSearchClicked -= OnCancelSearchClicked;
			_newFriendsCenterView.JoinButtonClicked -= OnJoinButtonClicked;
			_newFriendsCenterView.AvatarButtonClicked -= OnAvatarButtonClicked;
			_newFriendsCenterView.AddFriendButtonClicked -= OnAddFriendsButtonClicked;
			_newFriendsCenterView.MitzyButtonClicked -= OnMitzyButtonClicked;
			_newFriendsCenterView.RallyButtonClicked -= OnRallyButtonClicked;
			_newFriendsCenterView.Appeared -= OnAppeared;
			_newFriendsCenterView.SyncButtonClicked -= OnSyncButtonClicked;
			_newFriendsCenterView.ConnectButtonClicked -= OnConnectButtonClicked;

			_dataModel.PreviousDataRequired -= OnPreviousDataRequired;
			_dataModel.NextDataRequired -= OnNextDataRequired;

			_invitationsCountRepository.Updated -= OnInvitationCountChanged;
			_bsnFriendsEventProducer.Triggered -= OnFriendsUpdate;
		}

		protected override void OnDispose()
		{
			// Releases the two views created in OnInitialize.
			_newFriendsCenterView.Dispose();
			_joinTooltip.Dispose();
		}

		/// <summary>
		/// Returning true marks the event handled here; FriendsViewedEvent clears the requests
		/// badge, and every other event goes to the base controller.
		/// </summary>
		protected override bool HandleEvent(IEvent e)
		{
			switch (e)
			{
				case FriendsViewedEvent _:
					SetRequestAmount(0);
					return true;
				case OpenUserInventoryEvent openUserInventoryEvent:
					OpenUserInventory(openUserInventoryEvent.UserModel, openUserInventoryEvent.Tab);
					return true;
				default:
					return base.HandleEvent(e);
			}
		}

		/// <summary>
		/// Closes the current session with a social-login reason that records the friends panel as
		/// its source.
		/// </summary>
		private void OnConnectButtonClicked(SocialButtonModel model, INewFriendsCenterSocialButtonTemplateView view)
		{
			var reason = Reason.SocialLoginRequested("User changed social network",
				LoginData.Create(LoginSource.FriendsPanel));
			_sessionEventAggregator.CloseSession.Raise(reason);
		}

		/// <summary>
		/// The sync command runs in a child view context that is disposed after it finishes; the
		/// search field is then reset.
		/// </summary>
		private async void OnSyncButtonClicked(SocialButtonModel model, INewFriendsCenterSocialButtonTemplateView view)
		{
			_analytics.FriendsCenterSyncButtonClicked();
			using (var childContext = ViewContext.CreateChild())
			{
				await _syncFriendsCommand.ExecuteAsync(this, childContext, StopToken);
			}
			OnCancelSearchClicked();
		}

		private async void OnAppeared()
		{
			_analytics.SendFriendsCenterShownImpression();

			await TryShowJoinTutorialAsync();
		}

		/// <summary>
		/// Shows the join tutorial on the first friend the user can join, but returns at once if
		/// either new-friend-center tutorial flag is available.
		/// </summary>
		private async Task TryShowJoinTutorialAsync()
		{
			if (_bingoSocialNetworkSettings.IsNewFriendCenterTutorialAvailable ||
			    _bingoSocialNetworkSettings.IsNewFriendCenterExistingUserTutorialAvailable)
			{
				return;
			}

			// Null-conditional access means a missing model or list simply skips the tutorial.
			var friendsToJoin = _friendsModel?.GetFriendsToJoin()?.ToList();
			var user = friendsToJoin?.FirstOrDefault();
			if (user == null)
			{
				return;
			}

			_analytics.JoinYourFriendTutorialImpression(friendsToJoin.Count);

			// Continues only if that friend's cell has a template view in the grid.
			if (_newFriendsCenterView.TryGetFriendTemplateView(user, out var view))
			{
				_newFriendsCenterView.SearchComponent.HideSoftInput();
				// Events are blocked during the scroll so taps cannot start other handlers; the
				// controller may be stopped while awaiting, hence the IsControllerDead check.
				using (_newFriendsCenterView.BlockEvents())
				{
					await _newFriendsCenterView.ScrollableListComponent.ScrollToAsync(view, StopToken);

					if (IsControllerDead)
					{
						return;
					}
				}

				// The cell is moved onto the tooltip canvas so the tutorial draws above the list,
				// keeping its screen position; disposal puts it back.
				using (view.TemplatePlaceholder.SwapParentSavingPosition(_newFriendsCenterView.CanvasForTooltip))
				using (var childContext = ViewContext.CreateChild())
				{
					var animationDirection = GetJoinTutorialTooltipDirection(user);
					var parameters = new NewFriendsCenterJoinTutorialController.Parameters(user, animationDirection, view.JoinTooltipPosition);
					await _createControllerCommand.CreateAndAddControllerAsync<NewFriendsCenterJoinTutorialController,
						NewFriendsCenterJoinTutorialController.Parameters, TutorialResult>(this, parameters, null, null,
						childContext, view.TemplatePlaceholder);
				}
			}
		}

		/// <summary>
		/// A friend in a column at or past ColumnsCenter gets Left, one in an earlier column gets
		/// Right.
		/// </summary>
		private AnimationDirection GetJoinTutorialTooltipDirection(FriendsCenterUserModel userModel)
		{
			return _dataModel.GetColumn(userModel) >= _dataModel.ColumnsCenter
				? AnimationDirection.Left
				: AnimationDirection.Right;
		}

		/// <summary>
		/// The lock keeps the button locked until the tooltip controller finishes; credits stay 0
		/// when the model has no Mitzy.
		/// </summary>
		private async void OnMitzyButtonClicked()
		{
			using (_newFriendsCenterView.LockMitzyButton())
			{
				using (var childContext = ViewContext.CreateChild())
				{
					var collectedCredits = 0L;
					if (_friendsModel.HasMitzy)
					{
						collectedCredits = _friendsModel.Mitzy.CreditsCollected;
					}

					var parameters = new MitzyTooltipController.Parameters(collectedCredits);

					await _createControllerCommand.CreateAndAddControllerAsync<MitzyTooltipController, MitzyTooltipController.Parameters, bool>(
						this, parameters, null, null, childContext,  _newFriendsCenterView.CanvasForMitzyTooltip);
				}
			}
		}
		
		/// <summary>
		/// Only an Allowed status triggers the join: one generated impression id goes to both the
		/// analytics call and the bubbling event, then the popup closes; any other status shows the
		/// tooltip at the cell's column.
		/// </summary>
		private void OnJoinButtonClicked(FriendsCenterUserModel model, INewFriendsCenterFriendTemplateView view, Index index)
		{
			if (model.CityJoin.StatusCode == CityJoinStatusCode.Allowed)
			{
				var impressionId = Guid.NewGuid().ToString();
				_analytics.SendNewFriendsCenterJoinButtonClicked(impressionId, model.Profile.UserId);
				DispatchBubblingEvent(new JoinToFriendCityEvent(model.Profile.UserId, model.CityJoin.CityId, impressionId));
				_newFriendsCenterView.DoClose(Unit.Nothing);
			}
			else
			{
				view.ShowJoinTooltip(_joinTooltip, index.Column);
			}
		}
		
		/// <summary>
		/// Drops the committed query and empties the field and keyboard; it is used after each
		/// child popup closes.
		/// </summary>
		private void OnCancelSearchClicked()
		{
			_searchText = null;
			_newFriendsCenterView.SearchComponent.HideSoftInput();
			_newFriendsCenterView.SearchComponent.ClearSearchText();
		}

		/// <summary>
		/// While the requests popup is open, invite notifications are skipped and tab buttons are
		/// disabled; all three scopes end when the child controller finishes.
		/// </summary>
		private async void OnRequestsButtonClicked()
		{
			_analytics.OpenFriendsRequestsTabButtonClicked(_invitationsCountRepository.Count.NewInvitations);
			_newFriendsCenterView.StopRequestsIndicationAnimation();
			using (_bsnNotificationsStateHolder.SkipInviteNotifications())
			{
				using (var childContext = ViewContext.CreateChild())
				{
					using (_newFriendsCenterView.DisableTabsButtons())
					{
						_newFriendsCenterView.SearchComponent.HideSoftInput();
						await _createControllerCommand.CreateAndAddControllerAsync<NewFriendsCenterRequestsPopupController, NewFriendsCenterRequestsPopupController.Parameters, Unit>(
							this, new NewFriendsCenterRequestsPopupController.Parameters(false), viewContext: childContext);
						OnCancelSearchClicked();
					}
				}
			}
		}
		
		private async void OnAddFriendsButtonClicked()
		{
			using (var childContext = ViewContext.CreateChild())
			{
				using (_newFriendsCenterView.DisableTabsButtons())
				{
					_newFriendsCenterView.SearchComponent.HideSoftInput();
					await _createControllerCommand.CreateAndAddControllerAsync<NewFriendsCenterAddFriendsController, NewFriendsCenterAddFriendsController.Parameters, Unit>(
						this, new NewFriendsCenterAddFriendsController.Parameters(false), viewContext: childContext);
					OnCancelSearchClicked();
				}
			}
		}

		/// <summary>
		/// Server-side search trigger. Example: "  ab " trims to "ab" (2 &lt; 3), so the limitation
		/// message shows; "abc" marks the list dirty, stores the query and reloads from offset 0.
		/// </summary>
		private async void OnSearchClicked()
		{
			_newFriendsCenterView.SearchComponent.HideSoftInput();
			var searchText = _newFriendsCenterView.SearchComponent.SearchText.Trim();
			if (searchText.Length < DefaultSearchTextLimit)
			{
				_newFriendsCenterView.SearchComponent.ShowSearchLimitation();
				_newFriendsCenterView.SearchComponent.DisableSearchButton();
			}
			else
			{
				_newFriendsCenterView.SearchComponent.DisableSearchButton();
				_listDirty = true;
				_searchText = searchText;
				await ResetAndUpdateViewAsync();
			}
		}

		/// <summary>
		/// Runs on each text change: any non-empty trimmed text means Search mode, so local search
		/// refilters on every keystroke.
		/// </summary>
		private void OnSearchTextChanged(string text)
		{
			text = text.Trim();
			SearchMode searchMode = text.Length > 0 ? SearchMode.Search : SearchMode.List;
			// Emptying the field during remote search forgets the committed query, so the next
			// fetch is unfiltered.
			if (_remoteSearch && string.IsNullOrEmpty(text))
			{
				_searchText = null;
			}

			if (_searchMode == SearchMode.List && searchMode == SearchMode.Search)
			{
				// Analytics fires only on the List to Search transition, not on every keystroke.
				_analytics.SendFriendsCenterEnteredSearchMode();
			}

			UpdateViewState(searchMode);
		}

		/// <summary>
		/// Requests the next page so it overlaps the current one. Example: _offset 0, batch 100, 24
		/// visible, 4 columns, index 96 gives 0 + 100 − 24 + 4 − 0 = 80.
		/// </summary>
		private async void OnNextDataRequired(int index)
		{
			int indexOffset = index % _newFriendsCenterView.ScrollableListComponent.VisibleColumnsCount;
			int offset = _offset + _preloadBatchSize -
				_newFriendsCenterView.ScrollableListComponent.VisibleElementsCount +
				_newFriendsCenterView.ScrollableListComponent.VisibleColumnsCount -
				indexOffset;

			await UpdateViewAsync(offset, StopToken);
		}

		private async void OnPreviousDataRequired(int index)
		{
			// Requests the previous page. Example: _offset 80, batch 100, 24 visible, 4 columns
			// gives 100 % 4 = 0 and 80 − 100 + 24 − 4 + 0 = 0; from _offset 40 the result is −40,
			// which is clamped to 0.
			int indexOffset = _preloadBatchSize % _newFriendsCenterView.ScrollableListComponent.VisibleColumnsCount;
			int offset = _offset - _preloadBatchSize + _newFriendsCenterView.ScrollableListComponent.VisibleElementsCount -
				_newFriendsCenterView.ScrollableListComponent.VisibleColumnsCount +
				indexOffset;

			if (offset < 0)
			{
				offset = 0;
			}

			await UpdateViewAsync(offset, StopToken);
		}

		private void OnInvitationCountChanged(InvitationsCountModel invitationsCount)
		{
			SetRequestAmount(invitationsCount.NewInvitations);
		}

		/// <summary>
		/// Scrolls the tapped cell into place with events blocked, then opens the friend dialog
		/// inside the cell's placeholder, which is moved onto the tooltip canvas.
		/// </summary>
		private async void OnAvatarButtonClicked(FriendsCenterUserModel model, INewFriendsCenterFriendTemplateView view)
		{
			_newFriendsCenterView.SearchComponent.HideSoftInput();

			using (_newFriendsCenterView.BlockEvents())
			{
				await _newFriendsCenterView.ScrollableListComponent.ScrollToAsync(view, StopToken);
			}
			using (view.TemplatePlaceholder.SwapParentSavingPosition(_newFriendsCenterView.CanvasForTooltip))
			{
				using (var childContext = ViewContext.CreateChild())
				{
					var parameters = new NewFriendsCenterFriendDialogController.Parameters(model,
						_newFriendsCenterView.IsInvertNeeded);
					await _createControllerCommand.CreateAndAddControllerAsync<NewFriendsCenterFriendDialogController,
						NewFriendsCenterFriendDialogController.Parameters, Unit>(this, parameters, null, null, childContext,
						view.TemplatePlaceholder);
				}
			}
		}

		/// <summary>
		/// Only the Added, Unfriended and Tutorial events reload the current page; other event
		/// types are ignored.
		/// </summary>
		private async void OnFriendsUpdate(BsnFriendsEventType eventType, string userId)
		{
			if (eventType.In(BsnFriendsEventType.Added, BsnFriendsEventType.Unfriended, BsnFriendsEventType.Tutorial))
			{
				await UpdateViewAsync(_offset, StopToken);
			}
		}

		/// <summary>
		/// Tab buttons stay disabled until the rally controller finishes; a NoPermissions result
		/// then triggers the featured no-friends-permission flow.
		/// </summary>
		private async void OnRallyButtonClicked()
		{
			using (_newFriendsCenterView.DisableTabsButtons())
			{
				var operation = await _createControllerCommand.CreateAndAddControllerAsync<NewFriendsCenterRallyController,
				NewFriendsCenterRallyController.Parameters, InviteFriendsPopupResult>(
					this, new NewFriendsCenterRallyController.Parameters(false), viewContext: ViewContext.CreateChild());
				OnCancelSearchClicked();

				if (operation.IsCompleted && operation.Result == InviteFriendsPopupResult.NoPermissions)
				{
					await _featuredTriggeringSystem.TriggerAsync(PredefinedTriggeringParams.NoFriendsPermission, this);
				}
			}
		}

		/// <summary>
		/// Case-insensitive substring match in the invariant culture; empty text matches every
		/// name, because IndexOf of an empty string returns 0.
		/// </summary>
		private static bool ContainsText(string source, string text)
		{
			return source.IndexOf(text, StringComparison.InvariantCultureIgnoreCase) >= 0;
		}

		/// <summary>
		/// Builds a new model from the matching friends, with total and online counts taken from
		/// the filtered array.
		/// </summary>
		private static FriendsCenterFriendsModel FilterFriendsByName(FriendsCenterFriendsModel model, string suggestion)
		{
			var list = model.Friends.Where(f => ContainsText(f.Profile.UserName, suggestion)).ToArray();
			return new FriendsCenterFriendsModel(list, list.Length, list.Count(f => f.IsOnline));
		}

		/// <summary>
		/// The scroll is reset only if not stopped, because the view may already be torn down after
		/// the await.
		/// </summary>
		private async Task ResetAndUpdateViewAsync()
		{
			_offset = 0;
			await UpdateViewAsync(0, StopToken);
			if (!StopToken.IsCancellationRequested)
			{
				_newFriendsCenterView.ScrollableListComponent.ResetContentOffset();
			}
		}

		/// <summary>
		/// On return from search, a remote list is fetched again without a query, and a local list
		/// is rebuilt from the cached full model.
		/// </summary>
		private async Task HandleDirtyListAsync()
		{
			if (_listDirty)
			{
				_listDirty = false;
				_offset = 0;
				_newFriendsCenterView.ScrollableListComponent.ResetContentOffset();
				if (_remoteSearch)
				{
					await UpdateViewAsync(0, StopToken);
				}
				else
				{
					SetFriendsModel(0, _friendsModel);
				}
			}
		}

		/// <summary>
		/// Called synchronously by UpdateViewState; the steps after the await run once the
		/// dirty-list reload finishes.
		/// </summary>
		private async void UpdateListView()
		{
			if (_remoteSearch)
			{
				_newFriendsCenterView.SearchComponent.ShowSearchButton();
			}
			else
			{
				_newFriendsCenterView.SearchComponent.HideSearchButton();
			}

			await HandleDirtyListAsync();
			_newFriendsCenterView.SearchComponent.HideSearchLimitation();
			// A zero total turns search off and shows the no-friends message instead.
			if (_friendsModel.TotalCount > 0)
			{
				_newFriendsCenterView.SearchComponent.EnableSearch();
				_newFriendsCenterView.SetEmptyNotification();
			}
			else
			{
				_newFriendsCenterView.SearchComponent.SetNothingToSearch();
				_newFriendsCenterView.SetNoFriendsNotification();
			}
		}

		/// <summary>
		/// Local search filters only the loaded model, which holds every friend, because
		/// _remoteSearch is false only when the total fits in one batch.
		/// </summary>
		private void UpdateLocalSearchView()
		{
			_newFriendsCenterView.SearchComponent.SetLocalSearch();
			_listDirty = true;
			var searchText = _newFriendsCenterView.SearchComponent.SearchText.Trim();
			var model = FilterFriendsByName(_friendsModel, searchText);

			if (model.Friends.Count > 0)
			{
				_newFriendsCenterView.SetEmptyNotification();
			}
			else
			{
				_newFriendsCenterView.SetNoResultsNotification();
			}

			_newFriendsCenterView.ScrollableListComponent.ResetContentOffset();
			SetFriendsModel(0, model);
		}

		/// <summary>
		/// Does not filter; it enables the search button and waits for OnSearchClicked to send the
		/// query.
		/// </summary>
		private void UpdateRemoteSearchView()
		{
			_newFriendsCenterView.SearchComponent.SetRemoteSearch();
			_newFriendsCenterView.SearchComponent.HideSearchLimitation();
			_newFriendsCenterView.SearchComponent.EnableSearchButton();
			if (_friendsModel.TotalCount > 0)
			{
				_newFriendsCenterView.SetEmptyNotification();
			}
			else
			{
				_newFriendsCenterView.SetNoResultsNotification();
			}
		}

		/// <summary>
		/// The soft keyboard is hidden only on a Search to List change.
		/// </summary>
		private void UpdateViewState(SearchMode searchMode)
		{
			if (_searchMode == SearchMode.Search && searchMode == SearchMode.List)
			{
				_newFriendsCenterView.SearchComponent.HideSoftInput();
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

		private void UpdateSearchView()
		{
			if (_remoteSearch)
			{
				UpdateRemoteSearchView();
			}
			else
			{
				UpdateLocalSearchView();
			}
		}

		/// <summary>
		/// The search component, loading overlay and loading bar stay active only during the fetch.
		/// A stopped controller returns without touching the view, while VerifyVisibleData runs
		/// after both success and failure.
		/// </summary>
		private async Task UpdateViewAsync(int offset, CancellationToken token)
		{
			IOperationResult operation;
			using (_newFriendsCenterView.SearchComponent.DisableSearchComponent())
			using (_newFriendsCenterView.ScrollableListComponent.ShowLoadingOverlay(true))
			using (_newFriendsCenterView.LoadingBarView.LoadingBarComponent.ShowLoadingComponent())
			{
				operation = await UpdateFriendsModelAsync(offset, token);
			}

			if (token.IsCancellationRequested)
			{
				return;
			}

			if (operation.IsCompleted)
			{
				UpdateViewState(_searchMode);
			}

			_dataModel.VerifyVisibleData();
		}

		/// <summary>
		/// Paging handlers are detached for the whole fetch so that scrolling or SetData cannot
		/// start nested fetches; they are reattached after success or failure.
		/// </summary>
		private async Task<IOperationResult> UpdateFriendsModelAsync(int offset, CancellationToken token)
		{
			_dataModel.PreviousDataRequired -= OnPreviousDataRequired;
			_dataModel.NextDataRequired -= OnNextDataRequired;
			string searchText = null;
			// The committed query is sent only in remote search mode; list and local modes fetch
			// the unfiltered list.
			if (_searchMode == SearchMode.Search && _remoteSearch)
			{
				searchText = _searchText;
			}

			using (var childContext = ViewContext.CreateChild())
			{
				var operation = await _communication.GetFriendsV2Async(childContext, offset, _preloadBatchSize, searchText, token);
				if (operation.IsCompleted)
				{
					_friendsModel = operation.Result;
					_offset = offset;
					if (_searchMode == SearchMode.List)
					{
						// Example: a total of 250 with batch 100 gives true, and 80 gives false.
						// Search-mode fetches skip this, so a small result set cannot switch
						// search back to local.
						_remoteSearch = _friendsModel.TotalCount > _preloadBatchSize;
					}

					SetFriendsModel(_offset, _friendsModel);
					await _newFriendsCenterView.ScrollableListComponent.AlignContentOffsetAsync(token);
				}
				else
				{
					// On failure the previous model stays, the list is recentred on the old
					// offset, and a bubbling event reports the closed operation.
					if (_friendsModel != null)
					{
						_newFriendsCenterView.ScrollableListComponent.ScrollListToCenter(_offset);
					}

					DispatchBubblingEvent(new GetFriendsV2OperationClosedEvent());
				}

				_dataModel.PreviousDataRequired += OnPreviousDataRequired;
				_dataModel.NextDataRequired += OnNextDataRequired;
				return operation;
			}
		}

		/// <summary>
		/// Zero hides the badge; any other count shows it and runs its animation until that ends or
		/// the controller stops.
		/// </summary>
		private async void SetRequestAmount(int invitationCount)
		{
			if (invitationCount == 0)
			{
				_newFriendsCenterView.SetRequestsIndicationVisibility(false);
			}
			else
			{
				_newFriendsCenterView.SetRequestsIndicationVisibility(true);
				_newFriendsCenterView.SetRequestsIndicationCount(invitationCount);
				await _newFriendsCenterView.RunRequestsIndicationAnimationAsync(StopToken);
			}
		}
		
		private async void OpenUserInventory(UserModel user, InventoryTab tab)
		{
			using (var viewContext = ViewContext.CreateChild())
			{
				await _openFriendInventoryCommand.ExecuteAsync(this, tab, user, viewContext);
			}
		}

		private void SetFriendsModel(int offset, FriendsCenterFriendsModel model)
		{
			// An empty friends list clears the grid instead of setting zero items.
			if (model.Friends.Count > 0)
			{
				_dataModel.SetData(offset, model.Friends.ToArray(), model.TotalCount);
			}
			else
			{
				_dataModel.ClearData();
			}

			// The social button is hidden during local search and during remote search with a
			// committed query; in list mode, or remote search with no query yet, it is shown.
			var isSocialButtonNeeded = !(_searchMode == SearchMode.Search && !_remoteSearch || _remoteSearch && !string.IsNullOrEmpty(_searchText));

			if (isSocialButtonNeeded)
			{
				var socialButtonModel = CreateSocialButtonModel();
				_dataModel.SetSocialButton(socialButtonModel);
			}
			else
			{
				_dataModel.RemoveSocialButton();
			}

			// The model is set on the grid again and rebound so the view picks up the new data and
			// social button.
			_newFriendsCenterView.ScrollableListComponent.SetDataModel(_dataModel);
			SetBindingData();
		}

		/// <summary>
		/// Non-social accounts get Connect unless Facebook features are disabled; social accounts
		/// get Sync with the count when the sync phase is on and friends remain to sync. Each Sync
		/// creation also logs an impression, and every other case returns null.
		/// </summary>
		private SocialButtonModel CreateSocialButtonModel()
		{
			if (!_authenticationInfo.IsSocialAccount)
			{
				if (!_settings.IsFacebookFeaturesDisabled)
				{
					return SocialButtonModel.CreateConnect();
				}
			}
			else if (_settings.IsSyncFriendsPhaseEnabled && _friendsModel.HasFriendsToSync)
			{
				_analytics.ShowFriendsCenterSyncButtonImpression();
				return SocialButtonModel.CreateSync(_friendsModel.FriendsToSyncCount);
			}

			return null;
		}

		/// <summary>
		/// The view is bound to the data model only when playing-friends display is enabled.
		/// </summary>
		private void SetBindingData()
		{
			if (_settings.IsNfcPlayingFriendsEnabled)
			{
				_newFriendsCenterView.SetDataBinding(_dataModel);
			}
		}
	}
}
