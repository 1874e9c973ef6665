/*
 * Runs the friends center popup: a paged table of friends fetched from the communication service,
 * a requests panel driven by a child controller, social connect and Facebook sync buttons, and
 * dialogs for single friends. OnStart wires the popup and friend-update events and starts
 * FriendsCenterRequestsController. It then awaits two tasks together: the first page load, which
 * first waits for the popup to be shown, and the popup's show call. When the show call returns,
 * the menu button is restored and this controller completes. Paging state is _currentOffset
 * together with the post-processed _friendsModel, and every load goes through UpdateFriendsAsync.
 * Clicked friends are queued so that their dialogs open one at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.App.Panels.Side.Friends.FriendsCenter.Models;
using BB.App.Panels.Side.Friends.FriendsCenter.Views;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.Bsn;
using BB.Features.Bsn.SyncFbFriends;
using BB.Features.Communication.Authentication;
using BB.Features.Events;
using BB.Features.IdentityVerification;
using BB.Features.InviteFriends;
using BB.Features.Inventory;
using BB.Features.Session;
using BB.Features.SocialNetwork.Friends;
using BB.Features.SocialNetwork.Friends.Analytics;
using BB.Features.SocialNetwork.Friends.Communication;
using BB.Features.SocialNetwork.Friends.Communication.Models;
using BB.Features.SocialNetwork.Friends.Events;
using BB.Features.SocialNetwork.Friends.Models;
using BB.Features.User.Models;
using BB.UI.ShowingBehavior;
using BB.Utils;
using Core;
using Core.Utils;
using Monosyne;
using Monosyne.MVC;
using Index = Monosyne.MVC.Index;
using SidePanelEvents = BB.Features.Events.SidePanelEvents;

namespace BB.App.Panels.Side.Friends.FriendsCenter
{
    public class FriendsCenterController : ControllerWithResultBase
    {
        #region Nested types

        /// <summary>
        /// OpenRequestsPanelAtStart is passed on to the requests controller in OnStart, and
        /// StartTabInvitePopup is sent with OpenFriendsPanelEvent when invite is clicked.
        /// </summary>
        public sealed class Parameters
        {
            public readonly bool OpenRequestsPanelAtStart;
            public readonly InvitePopupTab StartTabInvitePopup;

            /// <summary>
            /// OpenFriendsCenterCommand's form: the invite popup opens on its first tab.
            /// </summary>
            public Parameters(bool openRequestsPanelAtStart) : this(openRequestsPanelAtStart, default)
            {
            }

            public Parameters(bool openRequestsPanelAtStart, InvitePopupTab startedTabInvitePopup)
            {
                OpenRequestsPanelAtStart = openRequestsPanelAtStart;
                StartTabInvitePopup = startedTabInvitePopup;
            }
        }

        #endregion

        #region Fields
        
        private readonly IFriendsCenterViewsFactory _viewsFactory;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly ISocialNetworkFriendsCommunicationService _friendsCommunicationService;
        private readonly ISessionEventAggregator _sessionEventAggregator;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IBingoSocialRelationsAnalytics _analytics;
        private readonly IBsnFriendsEventProducer _bsnFriendsEventProducer;
        private readonly IOpenFriendInventoryCommand _openFriendInventoryCommand;
        private readonly AuthenticationInfo _authenticationInfo;
        private readonly IBingoSocialNetworkSettings _bingoSocialNetworkSettings;
        private readonly Parameters _parameters;
        private readonly ISyncAllFbFriendsCommand _syncAllFbFriendsCommand;
        private readonly ISyncFbFriendsCommand _syncFbFriendsCommand;
        private readonly IOverlayFactory _overlayFactory;

        private FriendsCenterRequestsController _requestsController;
        /// <summary>
        /// Holds the friend dialog controller only while it is running, so OnHide can remove it; it
        /// is null at all other times.
        /// </summary>
        private ControllerWithResultBase _dialogController;
        
        private IFriendsCenterView _popup;
        private IViewContext _friendsTableViewContext;
        /// <summary>
        /// Clicked friends wait here in order; the front entry is the dialog on screen and is
        /// dequeued only after that dialog finishes.
        /// </summary>
        private readonly Queue<FriendsCenterUserModel> _friendsInfoToShow = new Queue<FriendsCenterUserModel>();

        private FriendsCenterFriendsModel _friendsModel;
        /// <summary>
        /// Server offset of the page on screen; it changes only after a fetch succeeds, so it
        /// always matches _friendsModel.
        /// </summary>
        private int _currentOffset;
        
        /// <summary>
        /// Filled only on the consent-phase path of SetupSyncButton, and later handed to the
        /// sync-all command in OnSyncClicked.
        /// </summary>
        private FriendsCenterSyncInfoModel _syncInfoModel;

        #endregion

        #region Constructors

        public FriendsCenterController(IFriendsCenterViewsFactory viewsFactory,
            IShowPopupCommand showPopupCommand,
            ISocialNetworkFriendsCommunicationService friendsCommunicationService,
            ISessionEventAggregator sessionEventAggregator,
            ICreateControllerCommand createControllerCommand,
            IBingoSocialRelationsAnalytics analytics,
            IBsnFriendsEventProducer bsnFriendsEventProducer,
            IOpenFriendInventoryCommand openFriendInventoryCommand,
            Parameters parameters,
            AuthenticationInfo authenticationInfo,
            IBingoSocialNetworkSettings bingoSocialNetworkSettings,
            ISyncAllFbFriendsCommand syncAllFbFriendsCommand,
            IOverlayFactory overlayFactory,
            ISyncFbFriendsCommand syncFbFriendsCommand)
        {
            _viewsFactory = viewsFactory;
            _showPopupCommand = showPopupCommand;
            _friendsCommunicationService = friendsCommunicationService;
            _sessionEventAggregator = sessionEventAggregator;
            _createControllerCommand = createControllerCommand;
            _bsnFriendsEventProducer = bsnFriendsEventProducer;
            _openFriendInventoryCommand = openFriendInventoryCommand;
            _parameters = parameters;
            _analytics = analytics;
            _authenticationInfo = authenticationInfo;
            _bingoSocialNetworkSettings = bingoSocialNetworkSettings;
            _syncAllFbFriendsCommand = syncAllFbFriendsCommand;
            _overlayFactory = overlayFactory;
            _syncFbFriendsCommand = syncFbFriendsCommand;
        }

        #endregion

        #region Overrides

        protected override void OnInitialize()
        {
            // This child context works as a lock in UpdateFriendsAsync, so overlapping page loads
            // from paging buttons and server updates run one after another.
            _friendsTableViewContext = ViewContext.CreateChild();
            _popup = _viewsFactory.CreateFriendsCenterView();
        }

        protected override async void OnStart()
        {
            SetupSocialButtons();
            if (_bingoSocialNetworkSettings.IsAnyFriendsSyncPhaseEnabled) {
                _popup.FriendsCenterRequestsComponent.ShowBbIcon();
            } else {
                _popup.FriendsCenterRequestsComponent.HideBbIcon();
            }
            
            _popup.BackClicked += ClosePopup;
            _popup.InviteClicked += OnInviteClicked;
            _popup.UpClicked += OnUpClicked;
            _popup.DownClicked += OnDownClicked;
            _popup.SocialConnectClicked += OnSocialConnectClicked;
            _popup.UserClicked += OnUserClicked;
            _popup.SyncClicked += OnSyncClicked;
            _bsnFriendsEventProducer.Triggered += OnFriendsUpdate;
            _popup.Hide += OnHide;
            
            // The requests controller drives the popup's own requests component instead of a view
            // of its own.
            var requestsParam = new FriendsCenterRequestsController.Parameters(_parameters.OpenRequestsPanelAtStart, _popup.FriendsCenterRequestsComponent);
            _requestsController = _createControllerCommand.CreateController<FriendsCenterRequestsController, FriendsCenterRequestsController.Parameters>(requestsParam, null, ViewContext, Canvas);
            AddController(_requestsController);
            
            // The two tasks start together; InitialUpdateFriendsAsync waits on the popup's Shown
            // signal, so it does not fetch before the popup shown by ShowFriendsCenterAsync is up.
            await Task.WhenAll(
                InitialUpdateFriendsAsync(StopToken),
                ShowFriendsCenterAsync()
            );
        }

        /// <summary>
        /// Catches events bubbling up from the friend dialogs: a city join closes the popup, and an
        /// inventory request opens the inventory. Every event is then still passed to the base
        /// handler.
        /// </summary>
        protected override bool HandleEvent(IEvent e)
        {
            switch (e)
            {
                case JoinToFriendCityEvent _:
                    _popup.DoClose(Unit.Nothing);
                    break;
                case OpenUserInventoryEvent evt:
                    OpenUserInventory(evt.UserModel, evt.Tab);
                    break;
            }

            return base.HandleEvent(e);
        }

        protected override void OnStop()
        {
            _popup.BackClicked -= ClosePopup;
            _popup.InviteClicked -= OnInviteClicked;
            _popup.UpClicked -= OnUpClicked;
            _popup.DownClicked -= OnDownClicked;
            _popup.SocialConnectClicked -= OnSocialConnectClicked;
            _popup.UserClicked -= OnUserClicked;
            _popup.SyncClicked -= OnSyncClicked;
            _bsnFriendsEventProducer.Triggered -= OnFriendsUpdate;   
            _popup.Hide -= OnHide;
            // TableCapacityChanged is attached by UpdateFriendsAsync rather than OnStart, yet it
            // is detached here as well.
            _popup.TableCapacityChanged -= OnTableCapacityChanged;
            
            RemoveController(_requestsController);
        }

        protected override void OnDispose()
        {
            _friendsTableViewContext.Dispose();
            _popup.Dispose();
        }
        
        #endregion
        
        #region Private members

        private void SetupSocialButtons()
        {
            // Accounts that are not social get a Facebook connect button, unless Facebook features
            // are disabled; social accounts go through the sync button checks instead.
            if (!_authenticationInfo.IsSocialAccount)
            {
                if (!_bingoSocialNetworkSettings.IsFacebookFeaturesDisabled)
                {
                    _popup.ShowFacebookConnectButton();
                }
            }
            else
            {
                SetupSyncButton();
            }
        }

        /// <summary>
        /// Runs as async void from OnStart. The consent phase is checked before the sync-friends
        /// phase, so the consent path is taken when both are on.
        /// </summary>
        private async void SetupSyncButton()
        {
            if (!_bingoSocialNetworkSettings.IsSyncFacebookFriendsFeatureActive)
            {
                return;
            }
            
            if (_bingoSocialNetworkSettings.IsConsentPhaseActive)
            {
                using (var childContext = ViewContext.CreateChild())
                using (_overlayFactory.Show(childContext, OverlaySettings.SpinnerOverlay))
                {
                    var result = await _friendsCommunicationService.GetSyncInfoAsync(childContext, StopToken);
                    // On cancellation the method returns with _syncInfoModel left unset and no
                    // button shown.
                    if (result.IsCancelled)
                    {
                        return;
                    }
            
                    _syncInfoModel = result.Result;
                }
            
                if (!_syncInfoModel.IsSyncAvailable)
                {
                    return;
                }
            
                // The button shows the number of friends to sync, and the timer is set only while
                // the server reports it active.
                ShowSyncButton(_syncInfoModel.FriendsCount);
                
                if (_syncInfoModel.IsTimerActive)
                {
                    _popup.SetSyncTimer(_syncInfoModel.ExpirationTime);
                }
            }
            else if (_bingoSocialNetworkSettings.IsSyncFriendsPhaseEnabled)
            {
                using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerOverlay))
                {
                    var result = await _friendsCommunicationService.GetFriendsToSyncCountAsync(StopToken);
                    if (result.IsCancelled)
                    {
                        return;
                    }

                    var friendsCount = result.Result.FriendsCount;
                    // With zero or fewer friends to sync, no button or impression event is
                    // produced.
                    if (friendsCount > 0)
                    {
                        ShowSyncButton(friendsCount);
                    }
                }
            }
        }

        private void ShowSyncButton(int friendsCount)
        {
            _popup.ShowSyncButton(friendsCount);
            _analytics.ShowFriendsCenterSyncButtonImpression();
        }

        private void ClosePopup()
        {
            _popup.DoClose(Unit.Nothing);
            DispatchBubblingEvent(SidePanelEvents.ShowMenuButtonEvent.Default);
        }

        /// <summary>
        /// When the popup hides while a friend dialog is open, that dialog controller is removed;
        /// ShowFriendDialogAsync clears the field afterwards.
        /// </summary>
        private void OnHide()
        {
            if (_dialogController != null)
            {
                RemoveController(_dialogController);
            }
        }

        private void OnInviteClicked()
        {
            DispatchBubblingEvent(new OpenFriendsPanelEvent(_parameters.StartTabInvitePopup));
        }

        private async void OnUpClicked()
        {
            var offset = GetPreviousOffset();
            await UpdateFriendsAsync(offset, StopToken);
        }

        private async void OnDownClicked()
        {
            var offset = GetNextOffset();
            await UpdateFriendsAsync(offset, StopToken);
        }

        private void OnSocialConnectClicked()
        {
            var reason = Reason.SocialLoginRequested("User changed social network", LoginData.Create(LoginSource.RelinkSocialNetwork));
            _sessionEventAggregator.CloseSession.Raise(reason);
        }

        /// <summary>
        /// Rows whose data is not a FriendsCenterUserModel are ignored. Only the click that brings
        /// the queue to one entry runs the loop; later clicks just enqueue. For example, clicking A
        /// and then B while A is open gives the queue [A, B]. The second call returns at once, and
        /// after A's dialog ends, A is dequeued and B is shown. The requests button stays hidden
        /// until the queue is empty.
        /// </summary>
        private async void OnUserClicked(Index index)
        {
            if (_popup.DataModel.Data(index) is FriendsCenterUserModel model)
            {
                _friendsInfoToShow.Enqueue(model);
            }
            else
            {
                return;
            }

            if (_friendsInfoToShow.Count == 1)
            {
                _popup.FriendsCenterRequestsComponent.HideButton();
                
                while (_friendsInfoToShow.Count > 0)
                {
                    var friendsCenterUserModel = _friendsInfoToShow.Peek();
                    // Mitzy entries get MitzyDialogController; all other friends get
                    // FriendDialogController.
                    if (friendsCenterUserModel is FriendCenterMiztyModel friendCenterMiztyModel)
                    {
                        await ShowMitzyFriendDialogAsync(friendCenterMiztyModel);
                    }
                    else
                    {
                        await ShowFriendDialogAsync(friendsCenterUserModel);
                    }

                    // If this controller died during the dialog, the loop stops at once, without
                    // dequeuing or showing the requests button again.
                    if (IsControllerDead) return;
                    _friendsInfoToShow.Dequeue();
                }
                _popup.FriendsCenterRequestsComponent.ShowButton();
            }
        }

        private async void OnSyncClicked()
        {
           _analytics.FriendsCenterSyncButtonClicked();
            if (_bingoSocialNetworkSettings.IsConsentPhaseActive)
            {
                var result = await _syncAllFbFriendsCommand.ExecuteAsync(this, _syncInfoModel, ViewContext, StopToken);
                // In the consent phase, the top buttons are hidden only when the sync-all command
                // completes.
                if (result.IsCompleted)
                {
                    _popup.HideTopButtons();
                }
            }
            else if (_bingoSocialNetworkSettings.IsSyncFriendsPhaseEnabled)
            {
                await _syncFbFriendsCommand.ExecuteAsync(this, ViewContext, StopToken);
            }
        }

        private async void OnFriendsUpdate(BsnFriendsEventType eventType, string data)
        {
            // Only All and ListUpdate events reload the friends list, and the reload keeps the
            // current page offset.
            if (eventType.In(BsnFriendsEventType.All, BsnFriendsEventType.ListUpdate))
            {
                await UpdateFriendsAsync(_currentOffset, StopToken);
            }
        }

        private void OnTableCapacityChanged()
        {
            UpdatePopup();
        }

        private void UpdatePopup()
        {
            _popup.SetFriends(_friendsModel.Friends);
            _popup.SetTotalCount(_friendsModel.TotalCount);
            _popup.SetOnlineCount(_friendsModel.OnlineCount);

            // Up is disabled only on the first page.
            _popup.UpButtonDisabled = _currentOffset == 0;
            // Down is disabled when the next offset reaches the server friend count, which excludes
            // the built-in friend, e.g. offset 0, capacity 5, the built-in friend shown and 5 total
            // gives next offset 4, which is at least 5 - 1, so it is disabled.
            _popup.DownButtonDisabled = GetNextOffset() >= (_friendsModel.HasMitzy ? _friendsModel.TotalCount - 1 : _friendsModel.TotalCount);
        }

        /// <summary>
        /// On the first page Mitzy takes one slot, so one less server friend is shown and the next
        /// offset is one less. For example, capacity 5 at offset 0 with Mitzy gives 4, and capacity
        /// 5 at offset 4 gives 9.
        /// </summary>
        private int GetNextOffset()
        {
            var result = _currentOffset + _popup.CurrentCapacity;
            if (_currentOffset == 0 && _popup.DataModel.HasMitzyModel)
            {
                result--;
            }

            return result;
        }

        /// <summary>
        /// Clamped at zero; for example, offset 4 with capacity 5 gives -1, which becomes 0.
        /// </summary>
        private int GetPreviousOffset()
        {
            var result = _currentOffset - _popup.CurrentCapacity;
            if (result < 0)
            {
                result = 0;
            }

            return result;
        }

        private async Task ShowFriendsCenterAsync()
        {
            DispatchBubblingEvent(SidePanelEvents.HideMenuButtonEvent.Default);
            var behavior = ShowingBehaviors.Move;
            behavior.ShowOptions |= ShowingBehaviorOptions.NoSound;
            await _showPopupCommand.ShowPopupAsync(_popup, ViewContext, StopToken, behavior);

            DispatchBubblingEvent(SidePanelEvents.ShowMenuButtonEvent.Default);
            Complete(Unit.Nothing);
        }

        private async Task InitialUpdateFriendsAsync(CancellationToken token)
        {
            //UpdateFriendsAsync may be called when popup is hidden so we have a wait popup to be shown
            await _popup.Shown.WithFastCancellationSafe(token);
            // The token is checked after the wait, so a stop during the wait skips the first
            // fetch.
            if (token.IsCancellationRequested)
            {
                return;
            }
            
            await UpdateFriendsAsync(0, token);
        }

        private async Task UpdateFriendsAsync(int offset, CancellationToken token)
        {
            // Detached for the whole fetch so that capacity changes cannot redraw from the old
            // model; it is attached again only after a new model exists. This also means it is
            // never attached while _friendsModel is still null.
            _popup.TableCapacityChanged -= OnTableCapacityChanged;
            using (_popup.ShowSpinner())
            
            using (await _friendsTableViewContext.LockAsync(token))
            using (var childContext = ViewContext.CreateChild())
            {
                // The fetch asks for MaxCapacity items, the most the table can show, starting at
                // the requested offset.
                var result = await _friendsCommunicationService.GetFriendsAsync(childContext, offset, _popup.MaxCapacity, token);
                if (result.IsCancelled)
                {
                    // A cancelled fetch returns before the offset and model change and before
                    // UpdatePopup, so the page on screen stays as it was.
                    return;
                }
            
                _currentOffset = offset;
                _friendsModel = PostProcessFriendsModel(result.Result, offset);   
            }
            
            UpdatePopup();
            _popup.TableCapacityChanged += OnTableCapacityChanged;
        }

        /// <summary>
        /// Adds Mitzy to both counts and trims the page to MaxCapacity, with Mitzy first on page
        /// zero taking one slot. For example, MaxCapacity 6, offset 0, 10 friends returned and a
        /// server total of 20 give Mitzy plus 5 friends and a total of 21.
        /// </summary>
        private FriendsCenterFriendsModel PostProcessFriendsModel(FriendsCenterFriendsModel model, int currentOffset)
        {
            var totalCount = model.TotalCount;
            var onlineCount = model.OnlineCount;
            if (model.HasMitzy)
            {
                totalCount++;
                onlineCount++;
            }

            IEnumerable<FriendsCenterUserModel> modelEnumerable;
            if (currentOffset == 0 && model.HasMitzy)
            {
                var maxCount = Math.Min(model.Friends.Count, _popup.MaxCapacity - 1);
                modelEnumerable = Enumerable.Repeat(model.Mitzy, 1).Concat(model.Friends.Take(maxCount));
            }
            else
            {
                var maxCount = Math.Min(model.Friends.Count, _popup.MaxCapacity);
                modelEnumerable = model.Friends.Take(maxCount);
            }
           
            // WithMitzy copies the Mitzy reference across, so the new model still reports HasMitzy
            // for the paging checks in UpdatePopup.
            return new FriendsCenterFriendsModel(modelEnumerable.ToArray(), totalCount, onlineCount)
                .WithMitzy(model.Mitzy);
        }

        private Task ShowMitzyFriendDialogAsync(FriendCenterMiztyModel model)
        {   
            _analytics.SendMitzyClicked();
            return ShowFriendDialogAsync<MitzyDialogController>(vc => CreateMitzyDialogControllerAsync(model, vc));
        }

        private Task ShowFriendDialogAsync(FriendsCenterUserModel model)
        {
            return ShowFriendDialogAsync<FriendDialogController>(vc => CreateFriendDialogControllerAsync(model, vc));
        }

        /// <summary>
        /// The popup overlay and the child context cover only the dialog's lifetime. If creation
        /// does not complete, no dialog is shown and the queue loop moves on. If it completes, the
        /// controller is kept in _dialogController while it runs and is cleared once its result
        /// arrives.
        /// </summary>
        private async Task ShowFriendDialogAsync<T>(Func<IViewContext, Task<OperationResult<T>>> dialogControllerFactory)
            where T : ControllerWithResultBase
        {
            using (_popup.ShowOverlay())
            using (var childContext = ViewContext.CreateChild())
            {
                var result = await dialogControllerFactory(childContext);
                if (result.IsCompleted)
                {
                    _dialogController = result.Result;
                    await this.AddControllerWithResultAsync(_dialogController);
                    _dialogController = null;
                }
            }
        }

        private Task<OperationResult<FriendDialogController>> CreateFriendDialogControllerAsync(
            FriendsCenterUserModel model, IViewContext viewContext)
        {
            // Both dialog kinds are created in the popup's FriendDialogPlaceholder, with the
            // friend's model as their parameter.
            return _createControllerCommand.CreateControllerAsync<FriendDialogController, FriendsCenterUserModel>(model,
                null,
                viewContext,
                _popup.FriendDialogPlaceholder);
        }

        private Task<OperationResult<MitzyDialogController>> CreateMitzyDialogControllerAsync(FriendCenterMiztyModel model, IViewContext viewContext)
        {
            return _createControllerCommand.CreateControllerAsync<MitzyDialogController, FriendCenterMiztyModel>(model,
                null,
                viewContext,
                _popup.FriendDialogPlaceholder);
        }

        /// <summary>
        /// Runs as async void; the using declaration disposes the child context only after the
        /// inventory command's await finishes.
        /// </summary>
        private async void OpenUserInventory(UserModel user, InventoryTab tab)
        {
            using var viewContext = ViewContext.CreateChild();
            await _openFriendInventoryCommand.ExecuteAsync(this, tab, user, viewContext);
        }
        #endregion
    }
}
