/*
 * Runs the search tab of the invite-friends popup: it looks up a single user by the typed id,
 * shows the result, and lets the player unfriend, invite or accept, open the profile, or see an
 * info tooltip. The last found user's model and id are kept in fields and reused by the button
 * handlers. Friend events from the event producer change the layout only when they concern that
 * user. Handlers are attached in OnStart and detached in OnStop. The tooltip is created lazily and
 * disposed with the controller.
 */
using BB.Controllers;
using BB.Features.Bsn;
using BB.Features.Communication;
using BB.Features.Inventory;
using BB.Features.InviteFriends.Views;
using BB.Features.SocialNetwork.Friends.Analytics;
using BB.Features.SocialNetwork.Friends.Communication;
using BB.Features.SocialNetwork.Friends.Events;
using BB.Features.SocialNetwork.Friends.Models;
using BB.Features.User.Models;
using BB.Features.Views.Generic;
using BB.MonosyneExt;
using BB.UI.Controls;
using Core;
using System;

namespace BB.Features.InviteFriends
{
    public class SearchTabController : ControllerBase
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
        private readonly IBingoSocialRelationsAnalytics _bingoSocialRelationsAnalytics;
        private readonly GameSession _session;
        private readonly ISocialNetworkFriendsCommunicationService _bingoSocialNetworkCommunicationService;
        private readonly IInviteFriendsViewsFactory _inviteFriendsViewsFactory;
        private readonly IOpenFriendInventoryCommand _openFriendInventoryCommand;
        private readonly IBsnFriendsEventProducer _bsnFriendsEventProducer;
        private readonly IOverlayFactory _overlayFactory;
        private readonly IBingoSocialNetworkSettings _bingoSocialNetworkSettings;
        private ITooltip _infoTooltip;
        /// <summary>
        /// This is null while no user is shown: it is cleared on a self-search and on failed
        /// lookups. OnProfileClicked and OnFriendsEventTriggered check for null before using it.
        /// </summary>
        private FriendsCenterUserModel _userModel;
        /// <summary>
        /// Holds the id from the last successful lookup. A later search that fails or finds the
        /// player leaves it unchanged.
        /// </summary>
        private string _userSearchId;
        /// <summary>
        /// Unfriend is allowed when only internal friends are active, when Facebook features are
        /// disabled, or when the shown user is not a Facebook friend. It reads _userModel, so it is
        /// evaluated only where a user has been set.
        /// </summary>
        private bool CanUnfriend => _bingoSocialNetworkSettings.IsOnlyInternalFriendsFeatureActive
            || _bingoSocialNetworkSettings.IsFacebookFeaturesDisabled
            || !_userModel.Relations.IsFacebookFriend;

        public SearchTabController(Parameters parameters,
                                   IBingoSocialRelationsAnalytics bingoSocialRelationsAnalytics,
                                   GameSession session,
                                   ISocialNetworkFriendsCommunicationService bingoSocialNetworkCommunicationService,
                                   IInviteFriendsViewsFactory inviteFriendsViewsFactory,
                                   IOpenFriendInventoryCommand openFriendInventoryCommand,
                                   IBsnFriendsEventProducer bsnFriendsEventProducer,
                                   IOverlayFactory overlayFactory,
                                   IBingoSocialNetworkSettings bingoSocialNetworkSettings)
        {
            _popup = parameters.InviteFriendsPopup;
            _bingoSocialRelationsAnalytics = bingoSocialRelationsAnalytics;
            _session = session;
            _bingoSocialNetworkCommunicationService = bingoSocialNetworkCommunicationService;
            _inviteFriendsViewsFactory = inviteFriendsViewsFactory;
            _openFriendInventoryCommand = openFriendInventoryCommand;
            _bsnFriendsEventProducer = bsnFriendsEventProducer;
            _overlayFactory = overlayFactory;
            _bingoSocialNetworkSettings = bingoSocialNetworkSettings;
        }

        protected override void OnInitialize()
        {
            // The impression is sent once per controller, at initialization, rather than on every
            // start.
            _bingoSocialRelationsAnalytics.SendSearchFriendsTabIsShownImpression();
        }

        protected override void OnStart()
        {
            _popup.ShowSearchTable();
            _popup.SearchClicked += OnSearchClicked;
            _popup.UnfriendButtonClicked += OnUnfriendClicked;
            _popup.ProfileButtonClicked += OnProfileClicked;
            _popup.AddFriendButtonClicked += OnAddFriendClicked;
            _popup.AcceptFriendshipButtonClicked += OnAcceptFriendshipButtonClicked;
            _popup.SearchInfoButtonClicked += OnSearchInfoButtonClicked;
            _bsnFriendsEventProducer.Triggered += OnFriendsEventTriggered;
        }

        protected override void OnStop()
        {
            _popup.SearchClicked -= OnSearchClicked;
            _popup.UnfriendButtonClicked -= OnUnfriendClicked;
            _popup.ProfileButtonClicked -= OnProfileClicked;
            _popup.AddFriendButtonClicked -= OnAddFriendClicked;
            _popup.AcceptFriendshipButtonClicked -= OnAcceptFriendshipButtonClicked;
            _popup.SearchInfoButtonClicked -= OnSearchInfoButtonClicked;
            _bsnFriendsEventProducer.Triggered -= OnFriendsEventTriggered;
        }

        protected override void OnDispose()
        {
            // The tooltip exists only if the info button was clicked at least once, so disposal
            // must tolerate null.
            _infoTooltip.DisposeIfNotNull();
        }

        /// <summary>
        /// The typed text is trimmed and echoed back to the popup. Searching for the player's own
        /// id shows a dedicated message and sends no request. A cancelled or null lookup shows
        /// not-found and clears the model.
        /// </summary>
        private async void OnSearchClicked()
        {
            var userSearchId = _popup.GetSearchTabText().Trim();
            _popup.SetIdSearch(userSearchId);
            if (userSearchId == _session.UserProfile.UserId)
            {
                _popup.SetUserFoundHimself();
                _userModel = null;
                return;
            }

            using (IViewContext childContext = ViewContext.CreateChild())
            {
                var operationResult = await _bingoSocialNetworkCommunicationService.GetUserDataAsync(userSearchId, "Search", childContext, StopToken);

                if (operationResult.IsCancelled || operationResult.Result == null)
                {
                    _popup.SetUserNotFound();
                    _userModel = null;
                    return;
                }

                _userSearchId = userSearchId;
                _userModel = operationResult.Result;
                // The third argument enables Facebook-related UI only when Facebook features are
                // on and the internal-only mode is off.
                _popup.SetUserFound(_userModel, CanUnfriend, !_bingoSocialNetworkSettings.IsFacebookFeaturesDisabled && !_bingoSocialNetworkSettings.IsOnlyInternalFriendsFeatureActive);
            }
        }
        /// <summary>
        /// Unfriend, invite and accept all follow the same pattern: a spinner overlay plus a child
        /// context for request errors, with the result discarded. The handler itself does not
        /// change the layout; OnFriendsEventTriggered updates it when the producer reports the
        /// change.
        /// </summary>
        private async void OnUnfriendClicked()
        {
            using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerOverlay))
            using (IViewContext childContext = ViewContext.CreateChild())
            {
                await _bingoSocialNetworkCommunicationService.UnfriendUserAsync(_userSearchId, "Search", childContext, StopToken);
            }
        }

        private async void OnAddFriendClicked()
        {
            using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerOverlay))
            using (IViewContext childContext = ViewContext.CreateChild())
            {
                await _bingoSocialNetworkCommunicationService.CreateInvitationAsync(_userSearchId, "Search", childContext, StopToken);
            }
        }

        private async void OnAcceptFriendshipButtonClicked()
        {
            using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerOverlay))
            using (IViewContext childContext = ViewContext.CreateChild())
            {
                await _bingoSocialNetworkCommunicationService.AcceptInvitationAsync(_userSearchId, "Search", childContext, StopToken);
            }
        }
        /// <summary>
        /// Does nothing until a user has been found. The profile model combines the found user's
        /// name, avatar and BSN relation with the searched id, and takes its FrameId from the
        /// current player's own session inventory.
        /// </summary>
        private async void OnProfileClicked()
        {
            if (_userModel != null)
            {
                _bingoSocialRelationsAnalytics.OpenUserProfileButtonClicked(BsnFriendsAnalyticsSource.InvitePopup);
                var userModel = new UserModel(_userModel.Profile.UserName,
                                              _userSearchId,
                                              _userModel.Profile.Avatar,
                                              _session.UserInventory.FrameId,
                                              _userModel.Relations.IsBsnFriend);
                using (IViewContext childContext = ViewContext.CreateChild())
                {
                    await _openFriendInventoryCommand.ExecuteAsync(this, InventoryTab.UserInfo, userModel, childContext);
                }
            }
        }
        /// <summary>
        /// The first click creates the tooltip, and later clicks reuse it. A cancelled creation
        /// shows nothing. If the controller died during the await, the new tooltip is disposed
        /// rather than stored, because OnDispose would not see it.
        /// </summary>
        private async void OnSearchInfoButtonClicked()
        {
            if (_infoTooltip == null)
            {
                OperationResult<IGenericTooltip> operation = await _inviteFriendsViewsFactory.CreateSearchInfoTooltipAsync(StopToken);
                if (operation.IsCancelled)
                {
                    return;
                }

                if (IsControllerDead)
                {
                    operation.Result.Dispose();
                    return;
                }

                _infoTooltip = operation.Result;
            }

            _infoTooltip.Show(_popup.InfoTooltipPlaceholder);
        }

        /// <summary>
        /// Events for other users, or arriving while no user is shown, are ignored. The rest switch
        /// the popup to the matching friend, pending, sent or non-friend layout.
        /// </summary>
        private void OnFriendsEventTriggered(BsnFriendsEventType eventType, string userId)
        {
            if (_userModel == null || _userModel.Profile.UserId != userId)
            {
                return;
            }

            switch (eventType)
            {
                case BsnFriendsEventType.Added:
                    _popup.SetFriendLayout(CanUnfriend);
                    break;
                case BsnFriendsEventType.InvitationPending:
                    _popup.SetPendingInvitationLayout();
                    break;
                case BsnFriendsEventType.InvitationSent:
                    _popup.SetInvitationSentLayout();
                    break;
                case BsnFriendsEventType.InvitationDeclined:
                case BsnFriendsEventType.Unfriended:
                    _popup.SetNoneFriendLayout();
                    break;
                // ProfileUpdated and any unlisted event types leave the current layout unchanged.
                case BsnFriendsEventType.ProfileUpdated:
                default:
                    break;
            }
        }
    }
}
