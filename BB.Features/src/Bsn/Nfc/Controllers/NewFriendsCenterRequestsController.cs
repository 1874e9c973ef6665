/*
 * Drives the friend requests tab. It loads pending invitations from the friends communication
 * service, turns each into a row model, and hands the view a table that groups unviewed
 * invitations under a new header and viewed ones under a pending header. Invite buttons are added
 * when fewer than two invitations exist. Loading finishes in OnStart before any event is
 * subscribed, and OnStop removes those same subscriptions. Row clicks accept or decline through
 * one shared helper or open the sender's inventory, while the invite buttons start a social
 * network invite or share a tracked link through the text communicator; a repository count event
 * reloads the list when the total changes and marks everything viewed.
 */
namespace BB.Features.Bsn.Nfc.Controllers
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using BB.Features.Bsn.Shared.Models;
    using BB.Features.SocialNetwork.Friends.Analytics;
    using BB.Features.Bsn.Shared.Views;
    using BB.Features.Bsn.Shared.Controllers;
    using BB.Features.Bsn.Nfc.Views;
    using BB.Features.SocialNetwork.Friends.Communication;
    using BB.Commands;
    using BB.Controllers;
    using BB.Features.ErrorHandling;
    using BB.Features.FeaturedSystem.Triggering;
    using BB.Features.GiftCenter;
    using BB.Features.GiftCenter.Models;
    using BB.Features.IdentityVerification;
    using BB.Features.InGameNotifications;
    using BB.Features.Inventory;
    using BB.Features.InviteFriends;
    using BB.Features.LinkTrackerService;
    using BB.Features.Bsn.Invitations;
    using BB.Features.SocialNetwork;
    using BB.Features.TextCommunicator;
    using BB.Features.User.Models;
    using BB.Features.Utils;
    using BB.Features.Communication;
    using BB.Features.Communication.Gifts.Dto;
    using BB.SocialNetwork;
    using BB.UI.ShowingBehavior;
    using Core;
    using global::DynamicConfig;
    using Monosyne;
    using BB.Features.SocialNetwork.Friends.Models;

    public class NewFriendsCenterRequestsController : ControllerBase
    {
        private readonly IBingoSocialRelationsAnalytics _analytics;
        private readonly INewFriendsCenterRequestsView _newFriendsCenterRequestsView;
        private readonly ISocialNetworkFriendsCommunicationService _friendsCommunicationService;
        private readonly FriendsSelectionBehavior _friendsSelectionBehavior;
        private readonly Func<INetworkExecutionStrategyBuilder> _executionStrategyBuilderFactory;
        private readonly ISendFriendRequestFacade _friendRequestFacade;
        private readonly IFeaturedTriggeringSystem _featuredTriggeringSystem;
        private readonly IInGameNotificationsFacade _inGameNotificationsFacade;
        private readonly IOverlayFactory _overlayFactory;
        private readonly ILinkTrackerService _linkTrackerService;
        private readonly ITextCommunicator _textCommunicator;
        private readonly InviteSettings _inviteSettings;
        private readonly AuthenticationInfo _authenticationInfo;
        private readonly IInvitationsCountRepository _invitationsCountRepository;
        private readonly IOpenFriendInventoryCommand _openFriendInventoryCommand;
        private readonly IBingoSocialNetworkSettings _bingoSocialNetworkSettings;
        private readonly ICheckSocialNetworkPermissionCommand _checkSocialNetworkPermissionCommand;
        /// <summary>
        /// Created only while null, on a table build that needs invite buttons, and then reused by
        /// later builds so its click handlers are attached once; it stays null while no button is
        /// visible.
        /// </summary>
        private FriendsCenterMoreFriendsDataModel _moreFriendsDataModel;
        /// <summary>
        /// Total reported by the last successful fetch; OnInvitationCountChanged compares it with
        /// the repository's new plus pending total to decide whether to reload.
        /// </summary>
        private int _totalCount;
        private readonly AuthenticatedSession _authenticatedSession;
        /// <summary>
        /// Row models from the last fetch, null until SetupInvitationsAsync completes, so
        /// BuildDataTable and SendViewedNotification must run after it. Those methods change the
        /// rows' IsViewed and IsColored flags in place.
        /// </summary>
        protected List<FriendsCenterInvitationElementDataModel> Invitations;

        public NewFriendsCenterRequestsController(
            Parameters parameters,
            ISocialNetworkFriendsCommunicationService friendsCommunicationService,
            IDynamicConfig dynamicConfig,
            Func<INetworkExecutionStrategyBuilder> executionStrategyBuilderFactory,
            ISendFriendRequestFacade friendRequestFacade,
            IFeaturedTriggeringSystem featuredTriggeringSystem,
            IInGameNotificationsFacade inGameNotificationsFacade,
            IOverlayFactory overlayFactory,
            ILinkTrackerService linkTrackerService,
            ITextCommunicator textCommunicator,
            InviteSettings inviteSettings,
            AuthenticationInfo authenticationInfo,
            IInvitationsCountRepository invitationsCountRepository,
            IOpenFriendInventoryCommand openFriendInventoryCommand,
            IBingoSocialRelationsAnalytics analytics,
            IBingoSocialNetworkSettings bingoSocialNetworkSettings,
            ICheckSocialNetworkPermissionCommand checkSocialNetworkPermissionCommand,
            AuthenticatedSession authenticatedSession)
        {
            _friendsCommunicationService = friendsCommunicationService;
            _authenticationInfo = authenticationInfo;
            // Maximum number of friends the selection behavior allows, read from dynamic config
            // under the gift center key.
            var requestLimit = dynamicConfig.Get<int>("gift_center:select_limit");
            _friendsSelectionBehavior = new FriendsSelectionBehavior(requestLimit);
            _executionStrategyBuilderFactory = executionStrategyBuilderFactory;
            _friendRequestFacade = friendRequestFacade;
            _featuredTriggeringSystem = featuredTriggeringSystem;
            _inGameNotificationsFacade = inGameNotificationsFacade;
            _overlayFactory = overlayFactory;
            _linkTrackerService = linkTrackerService;
            _textCommunicator = textCommunicator;
            _inviteSettings = inviteSettings;
            _invitationsCountRepository = invitationsCountRepository;
            _openFriendInventoryCommand = openFriendInventoryCommand;
            _bingoSocialNetworkSettings = bingoSocialNetworkSettings;
            _analytics = analytics;
            _newFriendsCenterRequestsView = parameters.FriendsCenterRequestsView;
            _checkSocialNetworkPermissionCommand = checkSocialNetworkPermissionCommand;
            _authenticatedSession = authenticatedSession;
        }

        /// <summary>
        /// Read through the view on each access rather than cached in a field.
        /// </summary>
        private IFriendsCenterRequestsTableComponent FriendsRequestsView => _newFriendsCenterRequestsView.RequestComponent;

        private void InstrumentInviteClicked()
        {
            _analytics.InviteFbFriendButtonClicked(BsnFriendsAnalyticsSource.FriendRequestsTab);
        }

        private void InstrumentOthersClicked()
        {
            _analytics.InviteFriendButtonClicked(BsnFriendsAnalyticsSource.FriendRequestsTab);
        }

        /// <summary>
        /// Same pair of steps as the end of OnStart: report viewed state to the server, then notify
        /// parent controllers with a bubbling event.
        /// </summary>
        private void SetViewedNotifications(InvitationsCountModel invitationsCount)
        {
            SendViewedNotification();
            DispatchBubblingEvent(FriendsViewedEvent.Default);
        }

        protected override void OnInitialize()
        {
        }

        protected sealed override async void OnStart()
        {
            var token = StopToken;
            var setupInvitationResult = await SetupInvitationsAsync(token);
            // If loading fails or the controller stops meanwhile, no handler is attached; OnStop's
            // removals are then harmless, because removing a delegate that was never added to an
            // event does nothing.
            if (token.IsCancellationRequested || setupInvitationResult.IsCancelled)
            {
                return;
            }

            _invitationsCountRepository.Updated += OnInvitationCountChanged;
            FriendsRequestsView.AcceptClicked += OnAcceptClicked;
            FriendsRequestsView.DeclineClicked += OnDeclineClicked;
            FriendsRequestsView.AvatarClicked += OnAvatarClicked;
            // The table is built before SendViewedNotification because that method marks rows
            // viewed synchronously before its first await; in the reverse order every row would
            // land under the pending header and the new header would not show on open.
            BuildDataTable();
            SendViewedNotification();
            DispatchBubblingEvent(FriendsViewedEvent.Default);
        }

        protected override void OnStop()
        {
            // Null when no build has needed invite buttons, in which case its handlers were never
            // attached.
            if (_moreFriendsDataModel != null)
            {
                _moreFriendsDataModel.InviteClicked -= OnInviteFriendsClicked;
                _moreFriendsDataModel.OtherClicked -= OnOthersClicked;
            }

            _invitationsCountRepository.Updated -= OnInvitationCountChanged;
            FriendsRequestsView.AcceptClicked -= OnAcceptClicked;
            FriendsRequestsView.DeclineClicked -= OnDeclineClicked;
            FriendsRequestsView.AvatarClicked -= OnAvatarClicked;
        }

        protected override void OnDispose()
        {
        }

        protected async void SendViewedNotification()
        {
            // With no unviewed rows, no server call is made.
            var unviewedRequests = Invitations.Where(x => !x.IsViewed).ToList();
            if (unviewedRequests.Any())
            {
                // Flags are set locally before the server call, so the next BuildDataTable places
                // these rows under the pending header even if the call does not complete.
                foreach (var request in unviewedRequests)
                {
                    request.IsViewed = true;
                }

                using (var childContext = ViewContext.CreateChild())
                {
                    var viewResult = await _friendsCommunicationService.ViewUserInvitationsAsync(childContext, StopToken);
                    // Only a completed call clears the badge; otherwise the amount set by
                    // SetupInvitationsAsync stays.
                    if (viewResult.IsCompleted)
                    {
                        FriendsRequestsView.SetRequestsAmount(0);
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the whole table from Invitations. For example, three unviewed and one viewed
        /// give: new header, three rows colored false, true, false, a separator, pending header,
        /// one row colored false; with four invitations no invite row is added.
        /// </summary>
        protected void BuildDataTable()
        {
            var dataTable = new FriendsCenterInvitationDataModel();

            var unviewedInvitations = Invitations.Where(x => !x.IsViewed).ToList();
            var viewedInvitations = Invitations.Where(x => x.IsViewed).ToList();

            if (unviewedInvitations.Any())
            {
                dataTable.Items.Add(new FriendsCenterInvitationHeaderDataModel(SeparatorType.NewInvitation));
                for (var i = 0; i < unviewedInvitations.Count; i++)
                {
                    // Striping restarts at zero in each group, so rows at odd positions within
                    // their own group are colored.
                    unviewedInvitations[i].IsColored = i % 2 != 0;
                    dataTable.Items.Add(unviewedInvitations[i]);
                }

                if (viewedInvitations.Any())
                {
                    dataTable.Items.Add(new FriendsCenterInvitationSeparatorDataModel());
                }
            }

            if (viewedInvitations.Any())
            {
                dataTable.Items.Add(new FriendsCenterInvitationHeaderDataModel(SeparatorType.PendingInvitation));
                for (var i = 0; i < viewedInvitations.Count; i++)
                {
                    viewedInvitations[i].IsColored = i % 2 != 0;
                    dataTable.Items.Add(viewedInvitations[i]);
                }
            }

            // Invite buttons appear only for zero or one invitation. With zero, a no-requests row
            // comes before the separator; with one, the separator follows that single row.
            if (Invitations.Count < 2)
            {
                if (Invitations.Count == 0)
                {
                    dataTable.Items.Add(new FriendsCenterNoRequestsDataModel());
                }

                dataTable.Items.Add(new FriendsCenterInvitationSeparatorDataModel());
                if (_moreFriendsDataModel != null)
                {
                    dataTable.Items.Add(_moreFriendsDataModel);
                }
                else
                {
                    // When this yields None nothing is cached, so the check runs again on the next
                    // build.
                    var buttonsToShow = GetButtonsToShow();
                    if (buttonsToShow != InviteFriendsButtonsVisibility.None)
                    {
                        _moreFriendsDataModel = new FriendsCenterMoreFriendsDataModel(buttonsToShow,
                        _bingoSocialNetworkSettings.IsFacebookFeaturesDisabled);
                        _moreFriendsDataModel.InviteClicked += OnInviteFriendsClicked;
                        _moreFriendsDataModel.OtherClicked += OnOthersClicked;

                        dataTable.Items.Add(_moreFriendsDataModel);
                    }
                }
            }

            FriendsRequestsView.SetData(dataTable);
        }

        /// <summary>
        /// Fetches invitations under a spinner overlay that is removed when the using block exits,
        /// on failure too. A result that is not completed cancels the whole requests view and is
        /// returned unchanged, so callers can stop on IsCancelled.
        /// </summary>
        protected async Task<IOperationResult> SetupInvitationsAsync(CancellationToken token)
        {
            using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerOverlay))
            {
                using (var childContext = ViewContext.CreateChild())
                {
                    var invitationsResult = await _friendsCommunicationService.GetPendingInvitationsAsync(childContext, token);
                    if (!invitationsResult.IsCompleted)
                    {
                        _newFriendsCenterRequestsView.Cancel();
                        return invitationsResult;
                    }

                    var invitationsData = invitationsResult.Result;

                    // Taken from the response's TotalCount rather than from the number of rows
                    // built below.
                    _totalCount = invitationsData.TotalCount;
                    Invitations = invitationsData.Invitations.Select(x => new FriendsCenterInvitationElementDataModel(x)).ToList();
                    if (Invitations == null)
                    {
                        return OperationResult.Cancelled;
                    }

                    // The badge shows the repository's new count, not a figure from the data just
                    // fetched.
                    FriendsRequestsView.SetRequestsAmount(_invitationsCountRepository.Count.NewInvitations);
                    return invitationsResult;
                }
            }
        }

        /// <summary>
        /// Example: if the last fetch reported 4 and the repository now reports 2 new and 3
        /// pending, 5 differs from 4, so the list is reloaded and redrawn; with an equal total only
        /// the viewed notification is sent. A cancelled reload or a dead controller returns before
        /// either step.
        /// </summary>
        private async void OnInvitationCountChanged(InvitationsCountModel invitationsCount)
        {
            if (invitationsCount.TotalInvitations != _totalCount)
            {
                var setupResult = await SetupInvitationsAsync(StopToken);
                if (IsControllerDead || setupResult.IsCancelled)
                {
                    return;
                }

                BuildDataTable();
            }

            SetViewedNotifications(invitationsCount);
        }

        /// <summary>
        /// Accept and decline differ only in the service method passed to ProcessInvitationAsync.
        /// </summary>
        private async void OnAcceptClicked(IFriendsCenterInvitationElementTemplateView view, FriendsCenterInvitationElementDataModel model)
        {
            await ProcessInvitationAsync(view, model, _friendsCommunicationService.AcceptInvitationAsync);
        }

        private async void OnDeclineClicked(IFriendsCenterInvitationElementTemplateView view, FriendsCenterInvitationElementDataModel model)
        {
            await ProcessInvitationAsync(view, model, _friendsCommunicationService.DeclineInvitationAsync);
        }

        private async void OnAvatarClicked(IFriendsCenterInvitationElementTemplateView view, FriendsCenterInvitationElementDataModel model)
        {
            // Builds a UserModel from the sender's profile and frame so the inventory command can
            // open on the user info tab.
            var profile = model.User.Profile;
            var user = new UserModel(profile.UserName, profile.UserId, profile.Avatar, model.User.FrameId, false);
            using (var childViewContext = ViewContext.CreateChild())
            {
                await _openFriendInventoryCommand.ExecuteAsync(
                    this,
                    InventoryTab.UserInfo,
                    user,
                    childViewContext);
            }
        }

        private async void OnInviteFriendsClicked()
        {
            InstrumentInviteClicked();

            // Detached while the invite runs so repeated clicks cannot start a second invite; it
            // is reattached after a failed permission check or after the invite call returns.
            _moreFriendsDataModel.InviteClicked -= OnInviteFriendsClicked;
            _friendsSelectionBehavior.DisableAllFriends();

            OperationResult<SendMessageResponse> response;
            // View events are blocked only until the invite call returns; re-enabling friends and
            // reattaching the handler happen after this block.
            using (_newFriendsCenterRequestsView.BlockEvents())
            {
                using (var childViewContext = ViewContext.CreateChild())
                {
                    var hasPermission =
                        await _checkSocialNetworkPermissionCommand.RequestAsync(SocialNetworkPermission.InviteFriends,
                            SocialNetworkPermissionRequestSource.InviteFriendsPopup);
                    // When permission is denied the handler is reattached and friends are enabled
                    // before returning, so the invite button keeps responding.
                    if (IsControllerDead || !hasPermission)
                    {
                        if (!IsControllerDead)
                        {
                            _friendsSelectionBehavior.EnableAllFriends();
                            _moreFriendsDataModel.InviteClicked += OnInviteFriendsClicked;
                        }

                        return;
                    }

                    // No internet shows a retry popup and an auth exception cancels. ExtendToken
                    // and NotAllowedToInviteFriends errors are ignored, NotAllowedToFetchFriends
                    // triggers the no-friends-permission feature, and other recoverable errors
                    // show a message-not-sent popup. An empty friend list is sent with the
                    // incentivized invite type.
                    response = await _executionStrategyBuilderFactory()
                        .ShowConnectionLostPopupAndRetryIfNoInternet(childViewContext, StopToken)
                        .CancelIfSocialNetworkAuthException()
                        .IgnoreIf<SocialNetworkException, SendMessageResponse>(null,
                            e => e.ErrorType == SocialErrorType.ExtendToken)
                        .IgnoreIf<SocialNetworkException>(
                            e => e.ErrorType == SocialErrorType.NotAllowedToInviteFriends)
                        .ExecuteIf<SocialNetworkException>(OnNoPermissionErrorAsync,
                            e => e.ErrorType == SocialErrorType.NotAllowedToFetchFriends)
                        .ShowErrorPopupIfRecoverableException(Errors.MessageNotSent, childViewContext, StopToken)
                        .Build<SendMessageResponse>()
                        .ExecuteAsync(
                            () => _friendRequestFacade.InviteFriendsAsync(Array.Empty<FriendViewModel>(),
                                MessageType.IncentivizedInvites), StopToken);
                }
            }

            _friendsSelectionBehavior.EnableAllFriends();
            _moreFriendsDataModel.InviteClicked += OnInviteFriendsClicked;

            // A null result shows nothing. Example: five returned commands, three with IsOk, show
            // a notification for 3 sent invites.
            if (response.IsCompleted && response.Result != null)
            {
                var sentMessages = response.Result.commands.Count(c => c.IsOk);
                if (sentMessages > 0)
                {
                    _inGameNotificationsFacade.ShowInviteFriendNotification(sentMessages);
                }
            }
        }

        /// <summary>
        /// Fetches the tracked invite link for the Other channel under a spinner, then shares the
        /// configured text with the link appended after one space.
        /// </summary>
        private async void OnOthersClicked(IFriendsCenterMoreFriendsTemplateView template)
        {
            InstrumentOthersClicked();

            string url;
            using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerOverlay))
            {
                url = await _linkTrackerService.GetInviteFriendsLinkAsync(InviteChannelType.Other, null);
            }

            _textCommunicator.SendOthers(_inviteSettings.PopupTitle, _inviteSettings.Subject,
                _inviteSettings.Text + " " + url);

            if (_bingoSocialNetworkSettings.IsFacebookFeaturesDisabled)
            {
                template.AnimateCopyLink();
            }
        }

        /// <summary>
        /// Shared by accept and decline, it passes the sender's user id and a fixed source string
        /// to processTask. Row buttons are disabled during the request and re-enabled only on
        /// cancellation, so the user can retry; after any other result they stay disabled and the
        /// collapse sound plays. A dead controller returns without touching the view.
        /// </summary>
        private async Task ProcessInvitationAsync(IFriendsCenterInvitationElementTemplateView view,
            FriendsCenterInvitationElementDataModel model, Func<string, string, IViewContext, CancellationToken, Task<IOperationResult>> processTask)
        {
            // The spinner sits in the table's loading container rather than in a full-screen
            // overlay.
            using (_overlayFactory.ShowSpinner(FriendsRequestsView.LoadingContainer))
            {
                using (var childContext = ViewContext.CreateChild())
                {
                    view.DisableButtons();
                    var result = await processTask(model.User.Profile.UserId, "Friends Center", childContext, StopToken);

                    if (IsControllerDead)
                    {
                        return;
                    }

                    if (result.IsCancelled)
                    {
                        view.EnableButtons();
                        return;
                    }

                    _newFriendsCenterRequestsView.PlayRequestCollapsedSound();
                }
            }
        }

        /// <summary>
        /// Combines flags with |. IsFacebookFeaturesDisabled forces Other alone. Otherwise, native
        /// invite support plus enabled invite settings add Other, and a social account adds
        /// Facebook: a social account on a session with native invites gives Other | Facebook, and
        /// neither condition gives None, which hides the invite row.
        /// </summary>
        private InviteFriendsButtonsVisibility GetButtonsToShow()
        {
            if (_bingoSocialNetworkSettings.IsFacebookFeaturesDisabled)
            {
                return InviteFriendsButtonsVisibility.Other;
            }

            var result = InviteFriendsButtonsVisibility.None;
            if (_authenticatedSession.SupportsNativeInvites && _inviteSettings.Enabled)
            {
                result |= InviteFriendsButtonsVisibility.Other;
            }

            if (_authenticationInfo.IsSocialAccount)
            {
                result |= InviteFriendsButtonsVisibility.Facebook;
            }

            return result;
        }

        /// <summary>
        /// Called by the execution strategy for NotAllowedToFetchFriends errors; the exception
        /// argument is not inspected.
        /// </summary>
        private Task OnNoPermissionErrorAsync(SocialNetworkException ex)
        {
            return _featuredTriggeringSystem
                .TriggerAsync(PredefinedTriggeringParams.NoFriendsPermission, this);
        }

        /// <summary>
        /// Carries the view that the parent popup created, so this controller draws into it without
        /// disposing it.
        /// </summary>
        public sealed class Parameters
        {
            public readonly INewFriendsCenterRequestsView FriendsCenterRequestsView;

            public Parameters(INewFriendsCenterRequestsView friendsCenterRequestsView)
            {
                FriendsCenterRequestsView = friendsCenterRequestsView;
            }
        }
    }
}
