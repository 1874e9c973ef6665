/*
 * Runs the rally popup where the player picks friends and sends them rally invites. OnStart loads
 * friends through a network execution strategy, hooks each FriendViewModel and the popup events,
 * then shows the popup and either cancels or completes with the popup's result. _friends holds the
 * loaded list, while _currentDisplayedFriends holds the subset shown after a search.
 * _selectedFriendsCount is updated by the select-all and per-friend handlers and is capped by
 * MaxSelectedFriends, which also drives enabling and disabling of rows. Inviting sends the
 * selected friends, shows a notification for successful commands and closes the popup with a
 * result code.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.Bsn.Nfc.Views;
using BB.Features.Communication.Gifts.Dto;
using BB.Features.ErrorHandling;
using BB.Features.GiftCenter;
using BB.Features.GiftCenter.Models;
using BB.Features.InGameNotifications;
using BB.Features.InviteFriends;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.UI.ShowingBehavior;
using BB.Utils;
using Core;
using Core.Utils;
using DynamicConfig;
using Monosyne;
using SocialNetworkException = BB.SocialNetwork.SocialNetworkException;
using SocialErrorType = BB.SocialNetwork.SocialErrorType;

namespace BB.Features.Bsn.Nfc.Controllers
{
    public class NewFriendsCenterRallyController : ControllerWithResultBase<InviteFriendsPopupResult>
    {
        public sealed class Parameters
        {
            public readonly bool IsStandalone;

            public Parameters(bool isStandalone)
            {
                IsStandalone = isStandalone;
            }
        }
        
        /// <summary>
        /// Batch size used when the dynamic config has no
        /// "new_friends_center:friends_preload_batch_size" entry.
        /// </summary>
        private const int DefaultLoadSize = 300;
        
        private readonly Parameters _parameters;
        private readonly INewFriendsCenterViewsFactory _newFriendsCenterViewsFactory;
        private readonly IOverlayFactory _overlayFactory;
        private readonly IInviteFriendsFacade _friendsFacade;
        /// <summary>
        /// Configured selection limit from "gift_center:select_limit"; MaxSelectedFriends lowers it
        /// further to the facade's friend count.
        /// </summary>
        private readonly int _maxSelectedFriends;
        private readonly Func<INetworkExecutionStrategyBuilder> _executionStrategyBuilderFactory;
        private readonly ISendFriendRequestFacade _friendRequestFacade;
        private readonly IInGameNotificationsFacade _inGameNotificationsFacade;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly int _loadFriendsCount;
        
        private INewFriendsCenterRallyFriendsPopup _popup;
        private string _searchString;
        private FriendViewModel[] _friends;
        private FriendViewModel[] _currentDisplayedFriends;
        private IRallyInfoTooltip _infoTooltip;
        /// <summary>
        /// Count of friends marked selected. OnFriendSelected and UpdateSelectedAllFriendsTable
        /// adjust it by increments rather than recounting the list, so it must be kept in step with
        /// the IsSelected flags.
        /// </summary>
        private int _selectedFriendsCount;

        public NewFriendsCenterRallyController(Parameters parameters,
            INewFriendsCenterViewsFactory newFriendsCenterViewsFactory,
            IOverlayFactory overlayFactory,
            IDynamicConfig dynamicConfig,
            IInviteFriendsFacade friendsFacade,
            Func<INetworkExecutionStrategyBuilder> executionStrategyBuilderFactory,
            ISendFriendRequestFacade friendRequestFacade,
            IInGameNotificationsFacade inGameNotificationsFacade,
            IShowPopupCommand showPopupCommand)
        {
            _parameters = parameters;
            _newFriendsCenterViewsFactory = newFriendsCenterViewsFactory;
            _overlayFactory = overlayFactory;
            _friendsFacade = friendsFacade;
            _executionStrategyBuilderFactory = executionStrategyBuilderFactory;
            _friendRequestFacade = friendRequestFacade;
            _inGameNotificationsFacade = inGameNotificationsFacade;
            _showPopupCommand = showPopupCommand;
            _maxSelectedFriends = dynamicConfig.Get<int>(key: "gift_center:select_limit");
            
            if (!dynamicConfig.TryGet<int>(key: "new_friends_center:friends_preload_batch_size", out _loadFriendsCount))
            {
                _loadFriendsCount = DefaultLoadSize;
            }

            _selectedFriendsCount = 0;
        }

        /// <summary>
        /// Effective cap: with 12 friends and a limit of 50 it is 12; with 80 friends and a limit
        /// of 50 it is 50.
        /// </summary>
        private int MaxSelectedFriends => Math.Min(_friendsFacade.FriendsCount, _maxSelectedFriends);

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
            _popup = _newFriendsCenterViewsFactory.CreateRallyPopup();
        }

        /// <summary>
        /// After the load is awaited the controller may already be dead, so IsControllerDead is
        /// checked before _friends and the popup are touched.
        /// </summary>
        protected override async void OnStart()
        {
            await UpdateFriendsAsync(StopToken);

            if (IsControllerDead)
            {
                return;
            }
            
            // Each loaded friend starts unselected and enabled, and gets OnFriendSelected attached
            // so that toggling a row updates the count.
            foreach (FriendViewModel friend in _friends)
            {
                friend.Selected += OnFriendSelected;
                friend.IsSelected = false;
                friend.IsEnabled = true;
            }

            string rewardsText = _friendsFacade.RewardCredits.ToCommaSeparatedString();
            _popup.SearchComponent.SearchTextChanged += OnSearchTextChanged;
            _popup.SearchComponent.CancelSearchClicked += OnCancelSearchClicked;
            _popup.NavigationComponent.SetupNavigationButtons(_parameters.IsStandalone);
            _popup.SetCreditsText(rewardsText);
            _popup.SelectAllStateChanged += OnSelectAllClicked;
            _popup.InviteClicked += OnInviteClicked;
            _popup.InfoClicked += OnInfoClicked;
            
            // The popup ignores taps outside it. A cancelled show maps to Cancel; otherwise the
            // popup's result becomes the controller's result.
            OperationResult<InviteFriendsPopupResult> result = await _showPopupCommand.ShowPopupAsync(_popup, ViewContext, StopToken, ShowingBehaviors.DefaultNoTapOutside);

            if (result.IsCancelled)
            {
                Cancel();
            }
            else
            {
                Complete(result.Result);
            }
        }

        protected override void OnStop()
        {
            _popup.SearchComponent.HideSoftInput();
            _popup.SearchComponent.CancelSearchClicked -= OnCancelSearchClicked;
            _popup.SearchComponent.SearchTextChanged -= OnSearchTextChanged;
            _popup.SelectAllStateChanged -= OnSelectAllClicked;
            _popup.InviteClicked -= OnInviteClicked;
            _popup.InfoClicked -= OnInfoClicked;

            // If the controller stops before UpdateFriendsAsync assigns _friends, _friends is
            // still null here and there is nothing to detach.
            _friends?.ForEach(x => x.Selected -= OnFriendSelected);
        }

        protected override void OnDispose()
        {
            _popup.Dispose();
            _infoTooltip.DisposeIfNotNull();
            _infoTooltip = null;
        }
        
        /// <summary>
        /// Select widgets stay disabled while loading, and the loading indicator, spinner overlay
        /// and child context end with the using block. Missing internet shows a connection-lost
        /// popup and retries, and a social-network auth exception cancels. A NoPermission error
        /// runs OnNoPermissionErrorAsync, and other recoverable errors show an error popup. The
        /// fetch sends _loadFriendsCount and the current _searchString, which is null until the
        /// user has typed.
        /// </summary>
        private async Task UpdateFriendsAsync(CancellationToken token)
        {
            _popup.DisableSelectWidgets();

            IOperationResult result;
            using (_popup.ShowLoading(true))
            using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerWithFadeOverlay))
            using (IViewContext childViewContext = ViewContext.CreateChild())
            {
                result = await _executionStrategyBuilderFactory.Invoke()
                    .ShowConnectionLostPopupAndRetryIfNoInternet(childViewContext, StopToken)
                    .CancelIfSocialNetworkAuthException()
                    .ExecuteIf<SocialNetworkException>(OnNoPermissionErrorAsync,
                        e => e.ErrorType == SocialErrorType.NoPermission)
                    .ShowErrorPopupIfRecoverableException(Errors.FriendsCenterGetRallyFriendsError,
                        childViewContext, StopToken)
                    .Build()
                    .ExecuteAsync(() => _friendsFacade.GetNfcRallyFriendsAsync(_loadFriendsCount, _searchString), token);
            }

            // On cancellation the popup is closed with UpdateErrorOccurred and the previous
            // _friends and display state are left as they were.
            if (result.IsCancelled)
            {
                _popup.DoClose(InviteFriendsPopupResult.UpdateErrorOccurred);
                return;
            }
            
            // The list is read back from the facade instead of the operation result, and the
            // displayed list is reset to the full list.
            _friends = _friendsFacade.GetFriends();
            _currentDisplayedFriends = _friends;
            _popup.UpdateData(_friends);
            UpdateFriendsViewStatic();
        }

        /// <summary>
        /// Selection is locked during the send and unlocked afterwards, whatever the outcome. The
        /// recipients are taken from the facade's friends by their IsSelected flag, not from the
        /// filtered display.
        /// </summary>
        private async Task InviteFriendsAsync()
        {
            SetFriendsSelectionAvailable(false);
            _popup.DisableSelectWidgets();
            
            FriendViewModel[] friends = _friendsFacade.GetFriends()
                .Where(f => f.IsSelected)
                .ToArray();

            OperationResult<SendMessageResponse> result;
            using (_popup.ShowLoading(false))
            using (IViewContext childViewContext = ViewContext.CreateChild())
            {
                // A NotFriends error is turned into a completed result with a null response, which
                // maps below to InviteCanceled. AlreadySent errors are ignored as well.
                result = await _executionStrategyBuilderFactory.Invoke()
                    .ShowConnectionLostPopupAndRetryIfNoInternet(childViewContext, StopToken)
                    .CancelIfSocialNetworkAuthException()
                    .IgnoreIf<SocialNetworkException, SendMessageResponse>(null, e => e.ErrorType == SocialErrorType.NotFriends)
                    .IgnoreIf<SocialNetworkException>(e => e.ErrorType == SocialErrorType.AlreadySent)
                    .ExecuteIf<SocialNetworkException>(OnNoPermissionErrorAsync,
                        e => e.ErrorType == SocialErrorType.NoPermission)
                    .ShowErrorPopupIfRecoverableException(Errors.MessageNotSent,
                        childViewContext, StopToken)
                    .Build<SendMessageResponse>()
                    .ExecuteAsync(() => _friendRequestFacade.InviteFriendsAsync(friends, MessageType.Rally), StopToken);
            }
            
            SetFriendsSelectionAvailable(true);
            _popup.EnableSelectWidgets();
            
            InviteFriendsPopupResult popupResult;

            // Completed with a null response gives InviteCanceled and the popup stays open.
            // Completed with a response gives InviteSent; if, for example, 3 of 5 commands are OK,
            // a rally notification for 3 is shown. Any other outcome gives InviteErrorOccurred.
            // Every result except InviteCanceled closes the popup.
            if (result.IsCompleted)
            {
                SendMessageResponse response = result.Result; 

                if (response == null)
                {
                    popupResult = InviteFriendsPopupResult.InviteCanceled;
                }
                else
                {
                    int giftsCount = response.commands.Count(c => c.IsOk);
                    
                    if (giftsCount > 0)
                    {
                        _inGameNotificationsFacade.ShowRallyFriendNotification(giftsCount);
                    }
                    
                    popupResult = InviteFriendsPopupResult.InviteSent;
                }
            }
            else
            {
                popupResult = InviteFriendsPopupResult.InviteErrorOccurred;
            }
            
            if (popupResult != InviteFriendsPopupResult.InviteCanceled)
            {
                _popup.DoClose(popupResult);
            }
        }
        
        /// <summary>
        /// Recomputes select-all, layout, counter text and send button from the displayed list. An
        /// empty list switches to the no-friends layout with select widgets disabled. Select-all is
        /// checked only when the selected count equals the displayed length, for example 4 selected
        /// of 4 shown; searches keep every selected friend in the list, so that comparison holds
        /// after filtering.
        /// </summary>
        private void UpdateFriendsViewStatic()
        {
            if (_currentDisplayedFriends.Length == 0)
            {
                _popup.SetSelectAll(false);
                _popup.DisableSelectWidgets();
                _popup.SetNoFriendsLayout();
            }
            else
            {
                _popup.SetSelectAll(_selectedFriendsCount == _currentDisplayedFriends.Length);
                _popup.EnableSelectWidgets();
                _popup.SetDefaultFriendsLayout();
            }

            _popup.SetSelectAllLayout();
            _popup.SetSelectedFriendsText(_selectedFriendsCount, _currentDisplayedFriends.Length);
            _popup.SetSendButtonState(_selectedFriendsCount);
        }
        
        /// <summary>
        /// Closes the popup with NoPermissionsErrorOccurred and returns a completed task so the
        /// execution strategy can continue.
        /// </summary>
        private Task OnNoPermissionErrorAsync(SocialNetworkException ex)
        {
            _popup.DoClose(InviteFriendsPopupResult.NoPermissionsErrorOccurred);
            return TaskUtils.CompletedTask;
        }

        /// <summary>
        /// Uses the same layout rules as UpdateFriendsViewStatic, but animates the select-all
        /// control instead of only setting its layout. Disabling rows happens before the layout
        /// update, so a select-all that reaches the cap disables the rest.
        /// </summary>
        private void OnSelectAllClicked(bool selectAll)
        {
            UpdateSelectedAllFriendsTable(selectAll);
            ChangeUnselectedItemsState();
            
            if (_currentDisplayedFriends.Length == 0)
            {
                _popup.SetSelectAll(false);
                _popup.DisableSelectWidgets();
                _popup.SetNoFriendsLayout();
            }
            else
            {
                _popup.SetSelectAll(_selectedFriendsCount == _currentDisplayedFriends.Length);
                _popup.EnableSelectWidgets();
                _popup.SetDefaultFriendsLayout();
            }

            _popup.AnimateSelectAll();
            _popup.SetSelectedFriendsText(_selectedFriendsCount, _currentDisplayedFriends.Length);
            _popup.SetSendButtonState(_selectedFriendsCount);
        }

#region Update Friends Table

        /// <summary>
        /// The handler is detached while IsSelected is changed here so that OnFriendSelected does
        /// not count the same change again, and it is reattached before moving on. For example,
        /// with a cap of 5, 2 already selected and 10 shown, selecting all marks the next 3
        /// unselected selectable friends. At the following friend the budget is 0, so the handler
        /// is reattached and the loop stops, leaving the rest untouched. Deselecting clears every
        /// displayed friend.
        /// </summary>
        private void UpdateSelectedAllFriendsTable(bool selectAll)
        {
            int itemsAvailableForSelection = MaxSelectedFriends - _selectedFriendsCount;

            foreach (FriendViewModel friend in _currentDisplayedFriends)
            {
                friend.Selected -= OnFriendSelected;
                
                if (selectAll)
                {
                    if (itemsAvailableForSelection > 0)
                    {
                        if (!friend.IsSelected && friend.IsSelectable)
                        {
                            friend.IsSelected = true;
                            itemsAvailableForSelection--;
                            _selectedFriendsCount++;
                        }
                        
                        friend.Selected += OnFriendSelected;
                    }
                    else
                    {
                        friend.Selected += OnFriendSelected;
                        break;
                    }
                }
                else
                {
                    if (friend.IsSelected)
                    {
                        friend.IsSelected = false;
                        _selectedFriendsCount--;
                    }
                    
                    friend.Selected += OnFriendSelected;
                }
            }
        }

        #endregion

        #region Handlers

        private async void OnInviteClicked()
        {
            await InviteFriendsAsync();
        }

        /// <summary>
        /// Stores the text for the next server load and filters the already loaded _friends
        /// locally, keeping selected friends, then sorts by user name.
        /// </summary>
        private void OnSearchTextChanged(string text)
        {
            _searchString = text;
            
            if (string.IsNullOrEmpty(text))
            {
                _popup.SearchComponent.HideSearchButton();
            }
            else
            {
                _popup.SearchComponent.SetLocalSearch();
            }

            _currentDisplayedFriends = _friends
                .Where(x => SearchPredicate(x, text))
                .OrderBy(m => m.UserName, new DefaultAlphabeticalComparer())
                .ToArray();

            _popup.UpdateData(_currentDisplayedFriends.ToArray());
            UpdateFriendsViewStatic();
        }
        
        /// <summary>
        /// Selected friends always match, so a filter never hides a selection. Empty or whitespace
        /// text matches everyone. Otherwise the match is a current-culture, case-insensitive
        /// substring search, so "ann" matches "Joanna".
        /// </summary>
        private static bool SearchPredicate(FriendViewModel friend, string searchString)
        {
            if (friend.IsSelected)
            {
                return true;
            }

            if (string.IsNullOrWhiteSpace(searchString))
            {
                return true;
            }

            return friend.UserName.IndexOf(searchString, StringComparison.CurrentCultureIgnoreCase) > -1;
        }

        /// <summary>
        /// Restores the full loaded list in its loaded order, without the alphabetical sort used by
        /// searches.
        /// </summary>
        private void OnCancelSearchClicked()
        {
            _popup.SearchComponent.HideSoftInput();
            _popup.SearchComponent.ClearSearchText();
            
            _currentDisplayedFriends = _friends;
            _popup.UpdateData(_currentDisplayedFriends);
            UpdateFriendsViewStatic();
        }
        
        /// <summary>
        /// The tooltip is created on the first click and reused after that; OnDispose releases it.
        /// </summary>
        private void OnInfoClicked()
        {
            _infoTooltip ??= _newFriendsCenterViewsFactory.CreateRallyInfoTooltip();
            _infoTooltip.Show(_popup.InfoTooltipContainer);
        }
        
        /// <summary>
        /// Reads the friend's new IsSelected state to move the count by one, then picks the
        /// select-all animation. For example, with 5 shown and all 5 selected, deselecting one
        /// (previous 5, now 4) plays the uncheck animation. Rising from 4 to 5 plays the check
        /// animation, and any other change just sets the layout.
        /// </summary>
        private void OnFriendSelected(FriendViewModel model)
        {
            int previousSelectionsCount = _selectedFriendsCount;
            
            if (model.IsSelected)
            {
                _selectedFriendsCount++;
            }
            else
            {
                _selectedFriendsCount--;
            }
            
            ChangeUnselectedItemsState();

            bool selectAllState = _selectedFriendsCount == _currentDisplayedFriends.Length;
            _popup.SetSelectAll(selectAllState);
            
            if (previousSelectionsCount == _currentDisplayedFriends.Length &&
                _selectedFriendsCount < previousSelectionsCount)
            {
                _popup.AnimateSelectAllUncheck();
            }
            else if (selectAllState && previousSelectionsCount < _selectedFriendsCount)
            {
                _popup.AnimateSelectAllCheck();
            }
            else
            {
                _popup.SetSelectAllLayout();
            }

            _popup.EnableSelectWidgets();
            _popup.SetDefaultFriendsLayout();
            _popup.SetSelectedFriendsText(_selectedFriendsCount, _currentDisplayedFriends.Length);
            _popup.SetSendButtonState(_selectedFriendsCount);   
        }

        /// <summary>
        /// At or above the cap, every unselected friend in the full _friends list, not only the
        /// displayed ones, is disabled. Below the cap, all friends are enabled again. For example,
        /// with a cap of 3, the third selection disables every other row.
        /// </summary>
        private void ChangeUnselectedItemsState()
        {
            if (_selectedFriendsCount >= MaxSelectedFriends)
            {
                foreach (FriendViewModel friend in _friends)
                {
                    if (!friend.IsSelected)
                    {
                        friend.IsEnabled = false;
                    }
                }
            }
            else
            {
                SetFriendsSelectionAvailable(true);
            }
        }

        /// <summary>
        /// _friends is null until the first successful load, so the guard makes this a no-op before
        /// then.
        /// </summary>
        private void SetFriendsSelectionAvailable(bool enabled)
        {
            if (_friends != null)
            {
                foreach (FriendViewModel friend in _friends)
                {
                    friend.IsEnabled = enabled;
                }
            }
        }
        
        #endregion
    }
}
