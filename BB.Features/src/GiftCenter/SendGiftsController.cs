/*
 * Drives the gift center screen where the player picks friends to send gifts to or request gifts
 * from. Filter, reward and action changes from the view, and LoadFriends calls, go through
 * UpdateData, which reloads the friend list through a retrying execution strategy and then
 * rebuilds the selection state. Typed searches are throttled and go through SearchData, which
 * reloads the list but keeps the current selection. Sending snapshots the selected friends, sends
 * through a second execution strategy, claims gift rewards, runs every response handler and then
 * reloads the list. OnInitialize must run before ApplyFilters and OnStart, because both use the
 * view it creates.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Execution;
using BB.Features.Bsn;
using BB.Features.Communication.Authentication;
using BB.Features.Communication.Gifts;
using BB.Features.Communication.Gifts.Dto;
using BB.Features.ErrorHandling;
using BB.Features.GiftCenter.Events;
using BB.Features.GiftCenter.Models;
using BB.Features.GiftCenter.Utils;
using BB.Features.GiftCenter.Views;
using BB.Features.InGameNotifications;
using BB.Features.LoadingMonitoring;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.Features.Session;
using BB.Features.SocialNetwork;
using BB.Features.Utils;
using BB.UI.ModelView;
using BB.Utils;
using BB.MonosyneExt.Utils;
using BB.SocialNetwork;
using DynamicConfig;
using XLog;
using Math = System.Math;
using BB.Features.Communication;
using BB.MonosyneExt;
using Core;
using Core.Utils;

namespace BB.Features.GiftCenter
{
    public class SendGiftsController : ControllerBase
    {
        private static readonly Logger Log = LogManager.Default.GetLogger("SendGiftsController");
        
        /// <summary>
        /// Settings supplied by whoever opens the screen; the constructor and OnInitialize copy
        /// them into the controller's working fields.
        /// </summary>
        public class Parameters
        {
            /// <summary>
            /// A value of zero makes the constructor read the limit from dynamic config instead.
            /// </summary>
            public readonly int MaxSelectedFriends;
            public readonly MessageType MessageType;
            public readonly RewardType RewardType;
            public readonly GiftCenterFriendsFilter Filter;
            public readonly string PreselectedUserId;
            public readonly bool SelectFriendsAtStart;
            public readonly bool ShowGiftItemWithoutFrame;

            public Parameters(
                int maxSelectedFriends, 
                MessageType messageType, 
                RewardType rewardType, 
                GiftCenterFriendsFilter filter, 
                string preselectedUserId,
                bool selectFriendsAtStart,
                bool showGiftItemWithoutFrame)
            {
                MaxSelectedFriends = maxSelectedFriends;
                MessageType = messageType;
                RewardType = rewardType;
                Filter = filter;
                PreselectedUserId = preselectedUserId;
                SelectFriendsAtStart = selectFriendsAtStart;
                ShowGiftItemWithoutFrame = showGiftItemWithoutFrame;
            }
        }

        /// <summary>
        /// Outcome of the last friends load; WrapToLoadingAsync uses it to choose the view content
        /// and OnConnectClicked uses it to choose what the connect button does.
        /// </summary>
        private enum FriendsLoadingResult
        {
            Undefined = 0,
            NoPermissions = 1,
            Loaded = 2,
            FriendsPermissionRequired = 3,
            FacebookConnectRequired = 4
        }

        private readonly Parameters _parameters;
        private readonly GameSession _gameSession;
        private readonly IGiftCenterSettings _giftCenterSettings;
        private readonly IFriendsFacade _friendsFacade;
        private readonly ISendFriendRequestFacade _sendRequestFacade;
        private readonly IInGameNotificationsFacade _inGameNotificationsFacade;
        private readonly IRewardsManager _rewardsManager;
        private readonly IUiFactory _uiFactory;
        private readonly ICollectedItemViewFactory _collectedItemViewFactory;
        private readonly ISendGiftResponseHandler[] _sendGiftResponseHandlers;
        private readonly ICheckSocialNetworkPermissionCommand _checkSocialNetworkPermissionCommand;
        private readonly IBingoSocialNetworkSettings _bingoSocialNetworkSettings;
        private readonly ISessionEventAggregator _sessionEventAggregator;
        private readonly LoadingMonitoringEventAggregator _loadingMonitoringEventAggregator;
        /// <summary>
        /// Copied from the parameters. When not null, this user is selected again after every
        /// UpdateData reload, including the one after a send.
        /// </summary>
        private readonly string _preselectedUserId;
        private readonly int _maxSelectedFriends;
        private readonly System.Func<INetworkExecutionStrategyBuilder> _executionStrategyBuilderFactory;
            
        /// <summary>
        /// Created in OnInitialize from the view's frame pulse; search text changes go through it
        /// before OnSearchChanged runs.
        /// </summary>
        private SearchThrottler _searchThrottler;
        private IFriendsView _friendsView;
        private MessageType _messageType;
        private RewardType _rewardType;
        private GiftCenterFriendsFilter _friendsFilter;
        /// <summary>
        /// Stays Undefined until a load finishes without being cancelled. A cancelled load leaves
        /// the previous value in place.
        /// </summary>
        private FriendsLoadingResult _lastLoadingResult;
        private GiftableItem _giftableItem;
        private FriendsSelectionBehavior _friendsSelectionBehavior;
        /// <summary>
        /// Set when LoadFriends is called before the controller is running, so that OnStart
        /// performs the deferred first load.
        /// </summary>
        private bool _loadDataOnStart;
        private IExecutionStrategy<FriendsLoadingResult> _requestFriendsExecutionStrategy;
        private IExecutionStrategy _sendGiftExecutionStrategy;
        /// <summary>
        /// Holds the search text from before the current change; OnSearchChanged reads it before it
        /// is overwritten.
        /// </summary>
        private string _searchString;

        public SendGiftsController(
            Parameters parameters,
            GameSession gameSession,
            IGiftCenterSettings giftCenterSettings,
            IFriendsFacade friendsFacade,
            ISendFriendRequestFacade sendRequestFacade,
            IDynamicConfig dynamicConfig,
            IInGameNotificationsFacade inGameNotificationsFacade,
            IRewardsManager rewardsManager,
            System.Func<INetworkExecutionStrategyBuilder> executionStrategyBuilderFactory,
            IUiFactory uiFactory,
            ICollectedItemViewFactory collectedItemViewFactory,
            ISendGiftResponseHandler[] sendGiftResponseHandlers,
            ICheckSocialNetworkPermissionCommand checkSocialNetworkPermissionCommand,
            IBingoSocialNetworkSettings bingoSocialNetworkSettings,
            ISessionEventAggregator sessionEventAggregator,
            LoadingMonitoringEventAggregator loadingMonitoringEventAggregator)
        {
            _parameters = parameters;
            _gameSession = gameSession;
            _giftCenterSettings = giftCenterSettings;
            _friendsFacade = friendsFacade;
            _sendRequestFacade = sendRequestFacade;
            _inGameNotificationsFacade = inGameNotificationsFacade;
            _rewardsManager = rewardsManager;
            _executionStrategyBuilderFactory = executionStrategyBuilderFactory;
            _uiFactory = uiFactory;
            _collectedItemViewFactory = collectedItemViewFactory;
            _sendGiftResponseHandlers = sendGiftResponseHandlers;
            _checkSocialNetworkPermissionCommand = checkSocialNetworkPermissionCommand;
            _bingoSocialNetworkSettings = bingoSocialNetworkSettings;
            _sessionEventAggregator = sessionEventAggregator;
            _loadingMonitoringEventAggregator = loadingMonitoringEventAggregator;
            _preselectedUserId = _parameters.PreselectedUserId;
            // Zero means no explicit limit; for example, parameters with 0 and a config value of
            // 50 give a limit of 50, while parameters with 20 give 20.
            _maxSelectedFriends = _parameters.MaxSelectedFriends == 0
                ? dynamicConfig.Get<int>("gift_center:select_limit")
                : _parameters.MaxSelectedFriends;
            _lastLoadingResult = FriendsLoadingResult.Undefined;
        }

        /// <summary>
        /// The most friends that can actually be selected: with 12 filtered friends and a limit of
        /// 50 this is 12, so "select all" counts as complete at 12.
        /// </summary>
        private int MaxSelectedCount => Math.Min(_friendsFacade.FilteredFriendsCount, _friendsSelectionBehavior.MaxSelectedFriends);
        
        /// <summary>
        /// Read from the view rather than from _searchString, so it reflects the text currently
        /// shown in the view.
        /// </summary>
        private bool IsSearchMode => !string.IsNullOrEmpty(_friendsView.SearchString);

        /// <summary>
        /// Only requests, not gifts, go through the social connect and friends permission checks in
        /// UpdateDataAsync, and only when the settings support gifts without social features.
        /// </summary>
        private bool RequestGiftWithoutSocialFeatures => 
            _giftCenterSettings.SupportsGiftsWithoutSocialFeatures && 
            _messageType == MessageType.Request;

        /// <summary>
        /// Stores the filters and passes them to the view; it does not reload, so callers follow it
        /// with LoadFriends or a change event to see new data.
        /// </summary>
        public void ApplyFilters(
            MessageType messageType,
            RewardType rewardType, 
            GiftCenterFriendsFilter friendsFilter,
            GiftableItem giftableItem)
        {
            _messageType = messageType;
            _rewardType = rewardType;
            _friendsFilter = friendsFilter;
            _giftableItem = giftableItem;
            _friendsView.WithFilters(messageType, rewardType, friendsFilter);
            // The item preview is built only when an item is given and the reward type is
            // item-only; OnInitialize passes null, so no preview is shown at start.
            if (giftableItem != null && _rewardType.IsOnlyGiftItem())
            {
                _friendsView.WithGiftableItem(_collectedItemViewFactory.Create(rewardType, giftableItem.Id, _friendsView.GiftableItemSize, giftableItem.Options), giftableItem.Name);
            }

            // Collection rewards cannot be bulk-selected; UpdateSelectButtonState keeps this
            // button disabled on every later refresh.
            if (_rewardType == RewardType.Collection)
            {
                _friendsView.DisableSelect();
            }
            
            if (_parameters.ShowGiftItemWithoutFrame)
            {
                _friendsView.HideGiftItemFrame();
            }
        }

        /// <summary>
        /// Loads at once when running; otherwise defers to OnStart, which does the load and marks
        /// it as the first one for loading monitoring.
        /// </summary>
        public void LoadFriends()
        {
            if (State == ControllerState.Running)
            {
                UpdateData();
            }
            else
            {
                _loadDataOnStart = true;
            }
        }

        protected override void OnInitialize()
        {
            _friendsView = _uiFactory.Create<IFriendsView>();
            // The selection behavior holds the limit that was resolved from the parameters or
            // config in the constructor.
            _friendsSelectionBehavior = new FriendsSelectionBehavior(_maxSelectedFriends);
            _friendsView
                .WithMaxSelectedFriends(_friendsSelectionBehavior.MaxSelectedFriends)
                .WithFilters(FriendsFilterType.GiftCenter);
            _searchThrottler = new SearchThrottler(_friendsView.Content.GetFramePulse());
            
            // Applies the initial filters with no giftable item; a later ApplyFilters call can
            // supply one.
            ApplyFilters(_parameters.MessageType, _parameters.RewardType, _parameters.Filter, null);
        }

        protected override void OnStart()
        {
            Canvas.AddChild(_friendsView);

            // Friend loading retries on lost connection, cancels on social auth errors and turns a
            // no-permissions social error into the NoPermissions result instead of failing.
            _requestFriendsExecutionStrategy = _executionStrategyBuilderFactory()
                .ShowConnectionLostPopupAndRetryIfNoInternet(ViewContext, StopToken)
                .CancelIfSocialNetworkAuthException()
                .IgnoreIf<SocialNetworkException, FriendsLoadingResult>(FriendsLoadingResult.NoPermissions, e => e.ErrorType == SocialErrorType.NoPermissions)
                .ShowErrorPopupIfRecoverableException(Errors.GiftCenterGetFriendsError, ViewContext, StopToken)
                .Build<FriendsLoadingResult>();

            // Sending absorbs social auth errors with a completed task and routes no-permissions
            // errors to OnNoPermissionErrorAsync, which raises a gift center error event; other
            // recoverable errors show a "message not sent" popup.
            _sendGiftExecutionStrategy = _executionStrategyBuilderFactory()
                .ShowConnectionLostPopupAndRetryIfNoInternet(ViewContext, StopToken)
                .CancelIfSocialNetworkAuthException()
                .ExecuteIf<SocialNetworkException>(_ => TaskUtils.CompletedTask, e => e.ErrorType == SocialErrorType.AuthException)
                .ExecuteIf<SocialNetworkException>(OnNoPermissionErrorAsync, e => e.ErrorType == SocialErrorType.NoPermissions)
                .ShowErrorPopupIfRecoverableException(Errors.MessageNotSent, ViewContext, StopToken)
                .Build();

            // SelectAllChanged is not subscribed here; UpdateDataAsync attaches it only after a
            // successful load.
            _friendsView.ActionChanged += OnActionChanged;
            _friendsView.RewardTypeChanged += OnRewardTypeChanged;
            _friendsView.FilterTypeChanged += OnFilterTypeChanged;
            _friendsView.SearchChanged += _searchThrottler.InputChanged;
            _friendsView.Send += OnSend;
            _friendsView.ConnectClicked += OnConnectClicked;
            _searchThrottler.Search += OnSearchChanged;

            if (_loadDataOnStart)
            {
                // The first load passes true so the feature-opened metric is tracked once. The
                // flag is cleared right after, because UpdateData runs asynchronously and returns
                // at its first await.
                UpdateData(true);
                _loadDataOnStart = false;
            }

            // The sends-only feature hides the request tab entirely; otherwise, when gifts without
            // social features are supported, the Facebook icon is shown.
            if (_bingoSocialNetworkSettings.IsSendGiftsOnlyFeatureEnabled)
            {
                _friendsView.HideRequestTab();
            }
            else if (_giftCenterSettings.SupportsGiftsWithoutSocialFeatures)
            {
                _friendsView.EnableFbIcon();
            }
        }

        protected override void OnStop()
        {
            _friendsView.ActionChanged -= OnActionChanged;
            _friendsView.RewardTypeChanged -= OnRewardTypeChanged;
            _friendsView.FilterTypeChanged -= OnFilterTypeChanged;
            // Detaches the handler attached by UpdateDataAsync; removing a handler that is not
            // attached has no effect on a C# event.
            _friendsView.SelectAllChanged -= _friendsSelectionBehavior.SelectAll;
            _friendsView.SearchChanged -= _searchThrottler.InputChanged;
            _friendsView.Send -= OnSend;
            _friendsView.ConnectClicked -= OnConnectClicked;
            _searchThrottler.Search -= OnSearchChanged;

            Canvas.RemoveChild(_friendsView);
        }

        protected override void OnDispose()
        {
            _friendsView.DisposeIfNotNull();
        }

        /// <summary>
        /// Each change handler reloads only when the value actually differs, so re-selecting the
        /// current tab or filter does not trigger a request.
        /// </summary>
        private void OnFilterTypeChanged(GiftCenterFriendsFilter giftCenterFriendsFilter)
        {
            if (_friendsFilter != giftCenterFriendsFilter)
            {
                _friendsFilter = giftCenterFriendsFilter;
                UpdateData();
            }
        }

        private void OnRewardTypeChanged(RewardType giftRewardType)
        {
            if (_rewardType != giftRewardType)
            {
                _rewardType = giftRewardType;
                UpdateData();
            }
        }

        private void OnActionChanged(MessageType messageType)
        {
            if (_messageType != messageType)
            {
                _messageType = messageType;
                UpdateData();
            }
        }

        /// <summary>
        /// Before the first search, a full selection is cleared so that searching does not act on
        /// friends hidden from the results; for example, with 30 filtered friends, a limit of 50
        /// and all 30 selected, the selection is dropped.
        /// </summary>
        private void OnSearchChanged(string s)
        {
            var isCanSelectAll = _friendsSelectionBehavior.SelectedFriendsCount ==
                                 Math.Min(_friendsFacade.FilteredFriendsCount, _maxSelectedFriends);
            var isCollection = _rewardType == RewardType.Collection;
            if (string.IsNullOrEmpty(_searchString) && isCanSelectAll && !isCollection)
            {
                // Detached during the bulk deselect so OnSelectionFriends does not start an extra
                // search for every friend that is deselected.
                _friendsSelectionBehavior.ItemsSelectionChanged -= OnSelectionFriends;
                _friendsSelectionBehavior.SelectAll(false);
                _friendsSelectionBehavior.ItemsSelectionChanged += OnSelectionFriends;
            }
            _searchString = s;
            SearchData();
        }

        private async void OnSend()
        {
            // Snapshots the selected friends before the send, because the UpdateData that follows
            // replaces the friend list.
            var friends = _friendsFacade.Friends.Where(f => f.IsSelected).ToArray();
            
            // The loading overlay is scoped to the send only. UpdateData shows its own overlay and
            // runs even when the send fails or is cancelled.
            using (_friendsView.Loading(false))
            {
                // Blocks further selection changes while the request is in flight.
                _friendsSelectionBehavior.DisableAllFriends();
                
                await _sendGiftExecutionStrategy.ExecuteAsync(() => SendGiftAsync(friends), StopToken);
            }
            
            UpdateData();
        }

        /// <summary>
        /// In search mode, re-runs the search when a changed friend no longer matches the search
        /// text, so the shown list stays consistent with the query.
        /// </summary>
        private void OnSelectionFriends(IReadOnlyCollection<FriendViewModel> friends)
        {
            OnSelectionCountChanged();
            if (IsSearchMode && friends.Any(m => !FriendsFacade.SearchPredicate(m, _friendsView.SearchString)))
            {
                SearchData();
            }
        }

        /// <summary>
        /// Used after the player taps connect while the friends permission is missing. When the
        /// permission is not granted, it returns the previous result, so the view keeps the connect
        /// content.
        /// </summary>
        private async Task<OperationResult<FriendsLoadingResult>> RequestAndUpdateDataAsync()
        {
            if (await _checkSocialNetworkPermissionCommand.RequestAsync(
                SocialNetworkPermission.Friends,
                SocialNetworkPermissionRequestSource.Gifts))
            {
                return await UpdateDataAsync();
            }

            return new OperationResult<FriendsLoadingResult>(_lastLoadingResult);
        }

        private async void OnConnectClicked()
        {
            // Events from the view are blocked for the whole flow, so a second tap cannot start a
            // parallel request.
            using (_friendsView.BlockEvents())
            {
                if (_lastLoadingResult == FriendsLoadingResult.FriendsPermissionRequired)
                {
                    await WrapToLoadingAsync(RequestAndUpdateDataAsync);
                    return;
                }
                
                // Without a friends-permission problem, connecting means a social login: the
                // session is closed with a login reason tagged as coming from the gift center.
                var reason = Reason.SocialLoginRequested(
                    nameof(SendGiftsController), 
                    LoginData.Create(LoginSource.GiftCenter));
                _sessionEventAggregator.CloseSession.Raise(reason);
            }
        }

        /// <summary>
        /// Sends to the given friends. When the send fails or the controller is stopping, it
        /// returns before claiming rewards, marking friends, running handlers or raising the sent
        /// event.
        /// </summary>
        private async Task SendGiftAsync(FriendViewModel[] friends)
        {
            var sendResult = await _sendRequestFacade.SendGiftAsync(friends, _messageType, _rewardType, _giftableItem);
            if (!sendResult.IsCompleted || StopToken.IsCancellationRequested)
            {
                return;
            }
            var sendResponse = sendResult.Result;
            // Gift rewards are claimed as soon as the send completes, before the command statuses
            // are checked.
            _rewardsManager.ClaimAll(RewardEventGroups.GiftEvents, _rewardType, RewardCollectedDispatchingMode.ForEach);
            // A notification needs at least one command and every command OK; an empty command
            // list goes to the error log with an empty status list.
            if (sendResponse.commands.Length > 0 && sendResponse.commands.All(c => c.IsOk))
            {
                ShowInGameNotifications(_messageType, _rewardType, friends.Length);
            }
            else
            {
                Log.Error($"Can't send gift. Commands status: [{string.Join(", ", sendResponse.commands.Where(c => !c.IsOk))}]");
            }
            // Friends are marked as sent with the current action and reward even when some
            // commands failed.
            foreach (var friend in friends)
            {
                friend.SendedWith(_messageType, _rewardType);
            }
            // Response handlers run concurrently, and the sent event is raised only after all of
            // them finish.
            await Task.WhenAll(_sendGiftResponseHandlers.Select(handler => handler.HandleAsync(this, sendResponse)));
            DispatchBubblingEvent(new GiftSendedEvent(_rewardType));
        }

        /// <summary>
        /// Fire-and-forget wrapper for event handlers; the loading overlay and the result handling
        /// come from WrapToLoadingAsync.
        /// </summary>
        private async void SearchData()
        {
            await WrapToLoadingAsync(SearchDataAsync);
        }

        /// <summary>
        /// Runs a full reload and then reapplies the preselected user; the first-load metric is
        /// tracked only when the controller is still alive after the awaits.
        /// </summary>
        private async void UpdateData(bool firstUpdate = false)
        {
            await WrapToLoadingAsync(UpdateDataAsync);
            if (_preselectedUserId != null)
            {
                _friendsSelectionBehavior.Select(_preselectedUserId);
            }
            if (firstUpdate && IsControllerAlive)
            {
                FeaturesLoadingMonitoringHelper.TrackFeatureOpened(FeatureNames.FromGiftCenterTab(GiftCenterTab.SendRequestGift.ToString()), this, _loadingMonitoringEventAggregator);
            }
        }

        /// <summary>
        /// Shows the loading overlay while the load runs. A cancelled load raises a
        /// RequestFriendsFailed error and returns early, leaving _lastLoadingResult and the view
        /// content as they were. Otherwise the result picks the content: NoPermissions raises an
        /// error event, both connect-required results show the connect content, and Loaded and
        /// Undefined show the friend list.
        /// </summary>
        private async Task WrapToLoadingAsync(System.Func<Task<OperationResult<FriendsLoadingResult>>> func)
        {
            OperationResult<FriendsLoadingResult> loadingResult;
            using (_friendsView.Loading())
            {
                loadingResult = await func.Invoke();
                if (loadingResult.IsCancelled)
                {
                    DispatchBubblingEvent(new GiftCenterErrorOccurredEvent(GiftCenterError.RequestFriendsFailed));
                    return;
                }
                _lastLoadingResult = loadingResult.Result;
            }

            switch (_lastLoadingResult)
            {
                case FriendsLoadingResult.NoPermissions:
                    DispatchBubblingEvent(new GiftCenterErrorOccurredEvent(GiftCenterError.NoPermissions));
                    break;
                case FriendsLoadingResult.FacebookConnectRequired:
                case FriendsLoadingResult.FriendsPermissionRequired:
                    _friendsView.SetFacebookConnectContent();
                    break;
                default:
                    _friendsView.SetFriendsListContent();
                    break;
            }
        }

        private async Task<OperationResult<FriendsLoadingResult>> UpdateDataAsync()
        {
            // Search text is cleared first, so IsSearchMode is false for the rest of this reload.
            _friendsView.HideMessage();
            _friendsView.ClearSearch();
            // Both selection handlers are detached before Clean so clearing the selection raises
            // no callbacks; on the early connect or permission returns below they stay detached
            // until a later successful load.
            _friendsView.SelectAllChanged -= _friendsSelectionBehavior.SelectAll;
            _friendsSelectionBehavior.ItemsSelectionChanged -= OnSelectionFriends;
            _friendsSelectionBehavior.Clean();
            // For requests without social features, a player with no social network id needs to
            // connect first, and a connected player without the friends permission needs to grant
            // it; neither case makes a network call.
            if (RequestGiftWithoutSocialFeatures)
            {
                if (!_gameSession.HasSocialNetworkId)
                {
                    return new OperationResult<FriendsLoadingResult>(FriendsLoadingResult.FacebookConnectRequired);
                }
                if (!await _checkSocialNetworkPermissionCommand.CheckAsync(SocialNetworkPermission.Friends))
                {
                    return new OperationResult<FriendsLoadingResult>(FriendsLoadingResult.FriendsPermissionRequired);
                }
            }
            var loadingResult = await _requestFriendsExecutionStrategy.ExecuteAsync(() =>
                _friendsFacade.UpdateFriendsAsync(
                    _messageType, 
                    _rewardType, 
                    _giftableItem, 
                    _friendsFilter, 
                    IsSearchMode, 
                    _friendsView.SearchString,
                    _preselectedUserId,
                    RequestGiftWithoutSocialFeatures),
                StopToken);
                
            // A cancelled friends request returns an empty result instead of Loaded.
            if (loadingResult.IsCancelled)
            {
                return new OperationResult<FriendsLoadingResult>();
            }
            
            // Here SetFriends receives true; SearchDataAsync passes false for the same list.
            _friendsSelectionBehavior.SetFriends(_friendsFacade.Friends , true);
            // Each filter tab is enabled or disabled by whether the loaded data has any friends
            // for it.
            _friendsView.FilterState(GiftCenterFriendsFilter.WhoPlay, _friendsFacade.AnyActiveFriends);
            _friendsView.FilterState(GiftCenterFriendsFilter.WhoGiftedMe, _friendsFacade.AnyGiftedFriends);
            _friendsView.FilterState(GiftCenterFriendsFilter.All, _friendsFacade.AnyFriends);
            UpdateMessageText();
            
            // Everyone is preselected only when start selection is requested, the list is not
            // filtered by search, the reward is not a collection, and no user is preselected for a
            // free collection. In that last case UpdateData selects just the preselected user.
            var shouldSelectFriends = !IsSearchMode 
                                         && _rewardType != RewardType.Collection 
                                         && !(_rewardType == RewardType.FreeCollection && _preselectedUserId != null) 
                                         && _parameters.SelectFriendsAtStart;
            // The selection handlers are still detached here, so the counters and buttons are
            // refreshed explicitly on the next line.
            _friendsSelectionBehavior.SelectAll(shouldSelectFriends);
            OnSelectionCountChanged();

            Log.Info($"Updating Data. IsControllerAlive:[{IsControllerAlive}]");
            _friendsView.UpdateData(
                new WrappedListModel<FriendViewModel>(
                    _friendsFacade.Friends,
                    _friendsView.FriendsPerRow), 
                _friendsFacade.FilteredFriendsCount);
            
            // Reattached only after the list and selection are fully built, so the setup above
            // does not trigger searches or select-all echoes.
            _friendsSelectionBehavior.ItemsSelectionChanged += OnSelectionFriends;
            _friendsView.SelectAllChanged += _friendsSelectionBehavior.SelectAll;
            
            return new OperationResult<FriendsLoadingResult>(FriendsLoadingResult.Loaded);
        }

        /// <summary>
        /// Reloads for the current search text but does not clean the selection or detach handlers,
        /// so selections made before searching remain.
        /// </summary>
        private async Task<OperationResult<FriendsLoadingResult>> SearchDataAsync()
        {
            var loadingResult = await _requestFriendsExecutionStrategy.ExecuteAsync(() => 
                _friendsFacade.UpdateFriendsAsync(
                    _messageType, 
                    _rewardType, 
                    _giftableItem,
                    _friendsFilter,
                    IsSearchMode, 
                    _friendsView.SearchString,
                    _preselectedUserId,
                    RequestGiftWithoutSocialFeatures),
                StopToken);
                
            if (loadingResult.IsCancelled)
            {
                return new OperationResult<FriendsLoadingResult>();
            }
            
            _friendsSelectionBehavior.SetFriends(_friendsFacade.Friends, false);
            _friendsView.UpdateData(new WrappedListModel<FriendViewModel>(
            _friendsFacade.Friends, _friendsView.FriendsPerRow),
                _friendsFacade.FilteredFriendsCount);
            OnSelectionCountChanged();
            return new OperationResult<FriendsLoadingResult>(FriendsLoadingResult.Loaded);
        }

        /// <summary>
        /// The select-all toggle shows as on once the selection reaches MaxSelectedCount; with 12
        /// filtered friends and 12 selected, it shows on even if the limit is 50.
        /// </summary>
        private void OnSelectionCountChanged()
        {
            var selectedFriendsCount = _friendsSelectionBehavior.SelectedFriendsCount;
            var filteredFriendsCount = _friendsFacade.FilteredFriendsCount;
            _friendsView.SelectAllState(selectedFriendsCount >= MaxSelectedCount);
            _friendsView.SelectedFriendsText(selectedFriendsCount, MaxSelectedCount);
            UpdateSendButtonState(selectedFriendsCount);
            // The select button receives the filtered friend count, so it is disabled when the
            // filter leaves no friends; the send button uses the selected count.
            UpdateSelectButtonState(filteredFriendsCount);
        }

        private void UpdateSelectButtonState(int selectedCount)
        {
            var isCollection = _rewardType == RewardType.Collection;
            // Collection rewards keep select disabled whatever the count, matching ApplyFilters.
            if (selectedCount == 0 || isCollection)
            {
                _friendsView.DisableSelect();
            }
            else
            {
                _friendsView.EnableSelect();
            }
        }

        private void UpdateSendButtonState(int selectedCount)
        {
            if (selectedCount == 0)
            {
                _friendsView.DisableSend();
            }
            else
            {
                _friendsView.EnableSend();
            }
        }

        private void UpdateMessageText()
        {
            // Shown only for an empty, non-search result; UpdateDataAsync hides any earlier
            // message before reloading, so an empty search shows no message.
            if (_friendsFacade.Friends.Length == 0 && !IsSearchMode)
            {
                string msg = _messageType == MessageType.Gift
                    ? "You currently have no friends to send gifts to..."
                    : "You currently have no friends to request gifts from...";
                _friendsView.ShowMessage(msg);
            }
        }

        private void ShowInGameNotifications(
            MessageType message, 
            RewardType reward,
            int count)
        {
            switch (message)
            {
                case MessageType.Gift:
                    // Item-only rewards use the name of the giftable item set through
                    // ApplyFilters; other rewards use the reward type and the friend count.
                    if (reward.IsOnlyGiftItem())
                    {
                        _inGameNotificationsFacade.ShowSendGiftableItemNotification(_giftableItem.Name, count);     
                    }
                    else
                    {
                        _inGameNotificationsFacade.ShowSendRewardNotification(reward, count);     
                    }
                    break;
                case MessageType.Request:
                    _inGameNotificationsFacade.ShowRequestRewardNotification();
                    break;
                default:
                    Log.Warn($"Can not show notification for {message}");
                    break;
            }
        }
        
        /// <summary>
        /// Used by the send strategy for no-permissions social errors; it only raises the error
        /// event, and the send is not retried.
        /// </summary>
        private Task OnNoPermissionErrorAsync(SocialNetworkException ex)
        {
            DispatchBubblingEvent(new GiftCenterErrorOccurredEvent(GiftCenterError.NoPermissions));
            return TaskUtils.CompletedTask;
        }
    }
}
