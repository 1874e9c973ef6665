/*
 * Runs the rally tab of the invite-friends popup: it loads the friend list for the current search
 * string, mirrors selection state into the popup, and sends rally invites to the selected friends.
 * Loading and sending both go through a network execution strategy. That strategy retries on lost
 * connection, cancels on social auth errors, closes the popup on a no-permissions error, and shows
 * an error popup for recoverable failures. A selection behavior, capped by a dynamic-config limit,
 * tracks which friends are picked. Search input passes through a throttler driven by the popup's
 * frame pulse before the list reloads. Popup handlers are attached only after the first load and
 * are detached on stop.
 */
using BB.Assets;
using BB.Controllers;
using BB.Features.Communication.Gifts.Dto;
using BB.Features.ErrorHandling;
using BB.Features.GiftCenter;
using BB.Features.GiftCenter.Models;
using BB.Features.InGameNotifications;
using BB.Features.InviteFriends.Views;
using BB.Features.SocialNetwork.Friends.Analytics;
using BB.MonosyneExt;
using BB.SocialNetwork;
using BB.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Core;
using DynamicConfig;

namespace BB.Features.InviteFriends
{
    public class RallyTabController : ControllerBase
    {
        public sealed class Parameters
        {
            public readonly IInviteFriendsPopup InviteFriendsPopup;

            public Parameters(IInviteFriendsPopup inviteFriendsPopup)
            {
                this.InviteFriendsPopup = inviteFriendsPopup;
            }
        }

        private readonly IInviteFriendsPopup _popup;
        private readonly FriendsSelectionBehavior _friendsSelectionBehavior;
        private readonly IOverlayFactory _overlayFactory;
        private readonly IInviteFriendsFacade _friendsFacade;
        private readonly Func<INetworkExecutionStrategyBuilder> _executionStrategyBuilderFactory;
        /// <summary>
        /// This is the configured selection cap, also handed to the selection behavior.
        /// MaxSelectedFriends narrows it further by the number of loaded friends.
        /// </summary>
        private readonly int _maxSelectedFriends;
        private readonly IBingoSocialRelationsAnalytics _bingoSocialRelationsAnalytics;
        private readonly ISendFriendRequestFacade _friendRequestFacade;
        private readonly IInGameNotificationsFacade _inGameNotificationsFacade;
        /// <summary>
        /// Holds the current search filter, passed to the facade on every reload and to
        /// SearchPredicate. It is null until the first throttled search arrives.
        /// </summary>
        private string _searchString;
        private SearchThrottler _searchThrottler;

        public RallyTabController(
            Parameters parameters,
            IOverlayFactory overlayFactory,
            IInviteFriendsFacade friendsFacade,
            Func<INetworkExecutionStrategyBuilder> executionStrategyBuilderFactory,
            IDynamicConfig dynamicConfig,
            IBingoSocialRelationsAnalytics bingoSocialRelationsAnalytics,
            ISendFriendRequestFacade friendRequestFacade,
            IInGameNotificationsFacade inGameNotificationsFacade)
        {
            _popup = parameters.InviteFriendsPopup;
            _overlayFactory = overlayFactory;
            _friendsFacade = friendsFacade;
            _executionStrategyBuilderFactory = executionStrategyBuilderFactory;
            _bingoSocialRelationsAnalytics = bingoSocialRelationsAnalytics;
            _friendRequestFacade = friendRequestFacade;
            _inGameNotificationsFacade = inGameNotificationsFacade;
            _maxSelectedFriends = dynamicConfig.Get<int>("gift_center:select_limit");
            _friendsSelectionBehavior = new FriendsSelectionBehavior(_maxSelectedFriends);
        }

        /// <summary>
        /// The effective cap is the smaller of the friend count and the configured limit. For
        /// example, 3 friends with a limit of 50 gives 3, so selecting all three counts as a full
        /// selection.
        /// </summary>
        private int MaxSelectedFriends => Math.Min(_friendsFacade.FriendsCount, _maxSelectedFriends);

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
            // The throttler is built here because it needs the popup's FramePulse. It must exist
            // before OnStart subscribes to it and before OnStop unsubscribes.
            _searchThrottler = new SearchThrottler(_popup.FramePulse);
        }

        protected override async void OnStart()
        {
            // The first load passes withRestore true. Handlers are subscribed only after it
            // finishes, so search, select-all and invite input is not handled while it runs.
            await UpdateFriendsAsync(true, StopToken);
            // If the controller was stopped or disposed during the load, the popup setup and
            // subscriptions are skipped.
            if (IsControllerDead)
            {
                return;
            }

            string currencyText = _friendsFacade.RewardCredits.ToCommaSeparatedString();
            _popup.SetCreditsText(currencyText);
            _popup.ShowFriendsTable();
            _searchThrottler.Search += OnSearchChanged;
            _popup.SearchTextChanged += _searchThrottler.InputChanged;
            _popup.SelectAllStateChanged += OnSelectAllClicked;
            _friendsSelectionBehavior.ItemsSelectionChanged += OnItemsSelectionChanged;
            _popup.InviteClicked += OnInviteClicked;
        }

        protected override void OnStop()
        {
            _searchThrottler.Search -= OnSearchChanged;
            _popup.SearchTextChanged -= _searchThrottler.InputChanged;
            _popup.SelectAllStateChanged -= OnSelectAllClicked;
            _friendsSelectionBehavior.ItemsSelectionChanged -= OnItemsSelectionChanged;
            _popup.InviteClicked -= OnInviteClicked;
        }

        protected override void OnDispose()
        {
        }

        /// <summary>
        /// Shows a loading state, a spinner overlay and a child view context for error popups while
        /// the facade fetches the rally tab for _searchString. Afterwards it reseeds the selection
        /// and refreshes the select widgets. A cancelled fetch closes the popup and skips the
        /// refresh.
        /// </summary>
        private async Task UpdateFriendsAsync(bool withRestore, System.Threading.CancellationToken token)
        {
            // The selection is cleared before fetching. Whether earlier picks come back is decided
            // by the withRestore flag given to SetFriends afterwards.
            _friendsSelectionBehavior.Clean();

            using (_popup.ShowLoading(true))
            using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerWithFadeOverlay))
            using (IViewContext childViewContext = ViewContext.CreateChild())
            {

                // The order of steps matters. Connection loss is retried first, social auth
                // exceptions cancel, and no-permission errors close the popup through
                // OnNoPermissionErrorAsync. Other recoverable errors show error popup 615. The
                // retry step and the error popup use StopToken, while the fetch itself uses the
                // token argument.
                IOperationResult result = await _executionStrategyBuilderFactory()
                    .ShowConnectionLostPopupAndRetryIfNoInternet(childViewContext, StopToken)
                    .CancelIfSocialNetworkAuthException()
                    .ExecuteIf<SocialNetworkException>(
                        OnNoPermissionErrorAsync,
                        e => e.ErrorType == SocialErrorType.NoPermissions)
                    .ShowErrorPopupIfRecoverableException(
                        615,
                        childViewContext,
                        StopToken)
                    .Build()
                    .ExecuteAsync(() => _friendsFacade.UpdateFriendsByTabAsync(InvitePopupTab.RallyFriendsTab, _searchString), token);

                // Cancellation here also covers a social auth exception, so the popup closes with
                // UpdateErrorOccurred and the list is not refreshed.
                if (result.IsCancelled)
                {
                    ClosePopup(InviteFriendsPopupResult.UpdateErrorOccurred);
                    return;
                }
            }

            _friendsSelectionBehavior.SetFriends(_friendsFacade.GetFriends(), withRestore);
            _popup.UpdateData(_friendsFacade.GetFriends(), 8);
            UpdateFriendsView(MaxSelectedFriends, _friendsSelectionBehavior.SelectedFriendsCount);
        }

        /// <summary>
        /// Closes the popup with NoPermissionsErrorOccurred and returns a completed task, so the
        /// strategy can go on with its result handling.
        /// </summary>
        private Task OnNoPermissionErrorAsync(SocialNetworkException ex)
        {
            ClosePopup(InviteFriendsPopupResult.NoPermissionsErrorOccurred);
            return Core.Utils.TaskUtils.CompletedTask;
        }

        private void ClosePopup(InviteFriendsPopupResult result)
        {
            _popup.DoClose(result);
        }

        /// <summary>
        /// If the previous search was empty and the selection sat at its cap, the selection is
        /// cleared before the filtered reload. For example, with 10 friends, a limit of 50 and 10
        /// selected, all are deselected first. The new string is then stored and the list reloaded.
        /// </summary>
        private void OnSearchChanged(string s)
        {
            var lastSelectedCount = _friendsSelectionBehavior.SelectedFriendsCount;
            bool isSelectedMax = lastSelectedCount == Math.Min(_friendsFacade.FriendsCount, _maxSelectedFriends);
            var needToSelectAll = string.IsNullOrEmpty(_searchString) && isSelectedMax;
            if (needToSelectAll)
            {
                // The handler is detached while clearing, so the bulk deselect does not trigger a
                // view update or an extra search reload.
                _friendsSelectionBehavior.ItemsSelectionChanged -= OnItemsSelectionChanged;
                _friendsSelectionBehavior.SelectAll(false);
                _friendsSelectionBehavior.ItemsSelectionChanged += OnItemsSelectionChanged;
            }

            _searchString = s;
            SearchFriends();
        }

        /// <summary>
        /// A total of 0 unticks select-all and disables the select widgets. Otherwise select-all is
        /// ticked only when selectedCount equals total. The counter text and send button state are
        /// updated in both cases.
        /// </summary>
        private void UpdateFriendsView(int total, int selectedCount)
        {
            if (total == 0)
            {
                _popup.SetSelectAll(false);
                _popup.DisableSelectWidgets();
            }
            else
            {
                _popup.SetSelectAll(selectedCount == total);
                _popup.EnableSelectWidgets();
            }

            _popup.SetSelectedFriendsText(selectedCount, MaxSelectedFriends);
            _popup.SetSendButtonState(selectedCount);
        }

        private void OnItemsSelectionChanged(IReadOnlyCollection<FriendViewModel> friendViewModels)
        {
            UpdateFriendsView(MaxSelectedFriends, _friendsSelectionBehavior.SelectedFriendsCount);

            // If any changed friend no longer matches the current search string, the list is
            // reloaded without restore so that it shows only matching friends.
            var searchWasOutdated = friendViewModels.Any(m => _friendsFacade.SearchPredicate(m, _searchString) == false);

            if (searchWasOutdated)
            {
                SearchFriends();
            }
        }

        /// <summary>
        /// This is async void, so callers do not wait for it, and rapid calls can leave several
        /// reloads in flight at once.
        /// </summary>
        private async void SearchFriends()
        {
            await UpdateFriendsAsync(false, StopToken);
        }

        private async void OnInviteClicked()
        {
            _bingoSocialRelationsAnalytics.InviteFbFriendButtonClicked(BsnFriendsAnalyticsSource.InvitePopup);
            await InviteFriendsAsync();
        }

        private void OnSelectAllClicked(bool selectAll)
        {
            _friendsSelectionBehavior.SelectAll(selectAll);
            UpdateFriendsView(MaxSelectedFriends, _friendsSelectionBehavior.SelectedFriendsCount);
        }

        /// <summary>
        /// Takes a snapshot of the selected friends before disabling them, sends rally invites, and
        /// re-enables them after the request. It then maps the outcome to a popup result.
        /// </summary>
        private async Task InviteFriendsAsync()
        {
            var friends = _friendsFacade.GetFriends().Where(f => f.IsSelected).ToArray();

            _friendsSelectionBehavior.DisableAllFriends();

            OperationResult<SendMessageResponse> result;
            using (_popup.ShowLoading(false))
            using (IViewContext childViewContext = ViewContext.CreateChild())
            {
                // A Cancelled social error is ignored with a null result, and NotLoggedIn errors
                // are ignored as well. No-permission errors close the popup, and other recoverable
                // errors show error popup 616.
                result = await _executionStrategyBuilderFactory()
                    .ShowConnectionLostPopupAndRetryIfNoInternet(childViewContext, StopToken)
                    .CancelIfSocialNetworkAuthException()
                    .IgnoreIf<SocialNetworkException, SendMessageResponse>(null, e => e.ErrorType == SocialErrorType.Cancelled)
                    .IgnoreIf<SocialNetworkException>(e => e.ErrorType == SocialErrorType.NotLoggedIn)
                    .ExecuteIf<SocialNetworkException>(
                        OnNoPermissionErrorAsync,
                        e => e.ErrorType == SocialErrorType.NoPermissions)
                    .ShowErrorPopupIfRecoverableException(
                        616,
                        childViewContext,
                        StopToken)
                    .Build<SendMessageResponse>()
                    .ExecuteAsync(() => _friendRequestFacade.InviteFriendsAsync(friends, MessageType.Rally), StopToken);
            }

            _friendsSelectionBehavior.EnableAllFriends();

            InviteFriendsPopupResult popupResult;
            // A completed call with a null response means the send was cancelled. Any non-null
            // response counts as InviteSent, even if no command succeeded. For example, 5 commands
            // with 3 IsOk gives a notification for 3. A call that did not complete maps to
            // InviteErrorOccurred.
            if (result.IsCompleted)
            {
                if (result.Result == null)
                {
                    popupResult = InviteFriendsPopupResult.InviteCanceled;
                }
                else
                {
                    var successfullyInvitedCount = result.Result.commands.Count(c => c.IsOk);

                    if (successfullyInvitedCount > 0)
                    {
                        _inGameNotificationsFacade.ShowRallyFriendNotification(successfullyInvitedCount);
                    }

                    popupResult = InviteFriendsPopupResult.InviteSent;
                }
            }
            else
            {
                popupResult = InviteFriendsPopupResult.InviteErrorOccurred;
            }

            // Only a cancelled send leaves the popup open, so the player can change the selection
            // and try again.
            if (popupResult != InviteFriendsPopupResult.InviteCanceled)
            {
                ClosePopup(popupResult);
            }
        }
    }
}
