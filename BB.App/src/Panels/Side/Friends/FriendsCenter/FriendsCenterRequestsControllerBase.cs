/*
 * Holds a friend-request list for a Friends Center panel: it fetches pending invitations, turns
 * them into table rows and handles accept, decline, avatar and invite actions. OnStart first
 * awaits SetupInvitationsAsync and only then subscribes to the repository and view events and
 * calls the subclass's OnStartInternal. OnStop removes the same handlers. The Invitations list is
 * shared with subclasses and is replaced on each completed load. BuildDataTable reads it to lay
 * out "new" and "old" groups, and it adds an invite block when there are fewer than two requests.
 * Repository count changes trigger a reload only when the server total differs from the last one
 * loaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Bsn;
using BB.Features.Bsn.Invitations;
using BB.Features.Bsn.Shared.Models;
using BB.Features.Bsn.Shared.Views;
using BB.Features.Communication;
using BB.Features.Communication.Gifts.Dto;
using BB.Features.ErrorHandling;
using BB.Features.FeaturedSystem.Triggering;
using BB.Features.GiftCenter;
using BB.Features.GiftCenter.Models;
using BB.Features.IdentityVerification;
using BB.Features.InGameNotifications;
using BB.Features.Inventory;
using BB.Features.InviteFriends;
using BB.Features.LinkTrackerService;
using BB.Features.SocialNetwork;
using BB.Features.SocialNetwork.Friends.Communication;
using BB.Features.SocialNetwork.Friends.Models;
using BB.Features.TextCommunicator;
using BB.Features.User.Models;
using BB.SocialNetwork;
using Core;
using DynamicConfig;

namespace BB.App.Panels.Side.Friends.FriendsCenter
{
    public abstract class FriendsCenterRequestsControllerBase : ControllerBase
    {
        private readonly ISocialNetworkFriendsCommunicationService _friendsCommunicationService;
        /// <summary>
        /// Limits friend selection to the "gift_center:select_limit" value read from dynamic config
        /// when the controller is built. Here it is only disabled and re-enabled around the invite
        /// flow.
        /// </summary>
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
        private readonly AuthenticatedSession _authenticatedSession;

        /// <summary>
        /// Created lazily by BuildDataTable the first time an invite block is needed, and reused
        /// afterwards. Its click handlers are attached at creation and are also re-attached in
        /// OnStart when the model already exists.
        /// </summary>
        private FriendsCenterMoreFriendsDataModel _moreFriendsDataModel;
        /// <summary>
        /// Total invitation count from the last completed load. OnInvitationCountChanged compares
        /// it with the repository's total to decide whether a reload is needed.
        /// </summary>
        private int _totalCount;

        /// <summary>
        /// Null until the first completed load. BuildDataTable and SendViewedNotification call LINQ
        /// on it, so they need it to be loaded.
        /// </summary>
        protected List<FriendsCenterInvitationElementDataModel> Invitations;

        protected abstract IFriendsCenterRequestsTableComponent FriendsRequestsView { get; }

        protected abstract void OnStartInternal();

        protected abstract void InstrumentInviteClicked();

        protected abstract void InstrumentOthersClicked();

        protected abstract void SetViewedNotifications(InvitationsCountModel invitationsCount);

        protected FriendsCenterRequestsControllerBase(ISocialNetworkFriendsCommunicationService friendsCommunicationService,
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
                                                      IBingoSocialNetworkSettings bingoSocialNetworkSettings,
                                                      ICheckSocialNetworkPermissionCommand checkSocialNetworkPermissionCommand,
                                                      AuthenticatedSession authenticatedSession)
        {
            _friendsCommunicationService = friendsCommunicationService;
            _authenticationInfo = authenticationInfo;
            int selectionLimit = dynamicConfig.Get<int>("gift_center:select_limit");
            _friendsSelectionBehavior = new FriendsSelectionBehavior(selectionLimit);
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
            _checkSocialNetworkPermissionCommand = checkSocialNetworkPermissionCommand;
            _authenticatedSession = authenticatedSession;
        }

        protected override void OnInitialize()
        {
        }

        /// <summary>
        /// async void, so callers do not wait for it. The token is captured before the await so the
        /// check afterwards refers to this start. If the load is cancelled, no events are attached
        /// and OnStartInternal never runs. A failed, non-cancelled load still continues.
        /// </summary>
        protected sealed override async void OnStart()
        {
            CancellationToken token = StopToken;

            IOperationResult result = await SetupInvitationsAsync(token);
            if (token.IsCancellationRequested || result.IsCancelled)
            {
                return;
            }

            _invitationsCountRepository.Updated += OnInvitationCountChanged;
            FriendsRequestsView.AcceptClicked += OnAcceptClicked;
            FriendsRequestsView.DeclineClicked += OnDeclineClicked;
            FriendsRequestsView.AvatarClicked += OnAvatarClicked;
            if (_moreFriendsDataModel != null)
            {
                _moreFriendsDataModel.InviteClicked += OnInviteFriendsClicked;
                _moreFriendsDataModel.OtherClicked += OnOthersClicked;
            }

            OnStartInternal();
        }

        protected override void OnStop()
        {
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

        /// <summary>
        /// Flags every unviewed item locally before the server call. The badge is reset to 0 only
        /// when the server call completes. With no unviewed items, no request is sent.
        /// </summary>
        protected async void SendViewedNotification()
        {
            List<FriendsCenterInvitationElementDataModel> notViewedInvitations = Invitations.Where(x => !x.IsViewed).ToList();
            if (notViewedInvitations.Any())
            {
                foreach (FriendsCenterInvitationElementDataModel invitationElementDataModel in notViewedInvitations)
                {
                    invitationElementDataModel.IsViewed = true;
                }

                using (IViewContext childContext = ViewContext.CreateChild())
                {
                    IOperationResult result = await _friendsCommunicationService.ViewUserInvitationsAsync(childContext, StopToken);
                    if (result.IsCompleted)
                    {
                        FriendsRequestsView.SetRequestsAmount(0);
                    }
                }
            }
        }

        /// <summary>
        /// Example layout with 3 new and 2 viewed requests: header New, the three new rows,
        /// separator, header Old, the two viewed rows. With 1 request in total: its header and row,
        /// then a separator and the invite block. With none: the no-requests row, a separator and
        /// the invite block. The invite block is left out when GetButtonsToShow returns None.
        /// </summary>
        protected void BuildDataTable()
        {
            var invitationDataModel = new FriendsCenterInvitationDataModel();

            List<FriendsCenterInvitationElementDataModel> notViewedInvitations = Invitations.Where(x => !x.IsViewed).ToList();
            List<FriendsCenterInvitationElementDataModel> viewedInvitations = Invitations.Where(x => x.IsViewed).ToList();

            if (notViewedInvitations.Any())
            {
                invitationDataModel.Items.Add(new FriendsCenterInvitationHeaderDataModel(SeparatorType.New));

                for (int index = 0; index < notViewedInvitations.Count; index++)
                {
                    // Alternating shading restarts for each group: rows at odd indexes 1, 3, … are
                    // colored.
                    notViewedInvitations[index].IsColored = index % 2 != 0;
                    invitationDataModel.Items.Add(notViewedInvitations[index]);
                }

                if (viewedInvitations.Any())
                {
                    // The separator between the groups is added only when both groups have rows.
                    invitationDataModel.Items.Add(new FriendsCenterInvitationSeparatorDataModel());
                }
            }

            if (viewedInvitations.Any())
            {
                invitationDataModel.Items.Add(new FriendsCenterInvitationHeaderDataModel(SeparatorType.Old));

                for (int index = 0; index < viewedInvitations.Count; index++)
                {
                    viewedInvitations[index].IsColored = index % 2 != 0;
                    invitationDataModel.Items.Add(viewedInvitations[index]);
                }
            }

            // Fewer than two requests leaves room for the invite block below the list.
            if (Invitations.Count < 2)
            {
                if(Invitations.Count == 0)
                {
                    invitationDataModel.Items.Add(new FriendsCenterNoRequestsDataModel());
                }

                invitationDataModel.Items.Add(new FriendsCenterInvitationSeparatorDataModel());
                
                // Reusing the existing model avoids attaching its click handlers a second time.
                if (_moreFriendsDataModel is object)
                {
                    invitationDataModel.Items.Add(_moreFriendsDataModel);
                }
                else
                {
                    InviteFriendsButtonsVisibility buttonsToShow = GetButtonsToShow();
                    if (buttonsToShow != InviteFriendsButtonsVisibility.None)
                    {
                        _moreFriendsDataModel = new FriendsCenterMoreFriendsDataModel(buttonsToShow, _bingoSocialNetworkSettings.IsFacebookFeaturesDisabled);
                        _moreFriendsDataModel.InviteClicked += OnInviteFriendsClicked;
                        _moreFriendsDataModel.OtherClicked += OnOthersClicked;
                        invitationDataModel.Items.Add(_moreFriendsDataModel);
                    }
                }
            }

            FriendsRequestsView.SetData(invitationDataModel);
        }

        /// <summary>
        /// On completion, sets _totalCount and replaces Invitations with fresh row models built
        /// from the server data. Any other result leaves both unchanged and is returned to the
        /// caller as is, so callers must check the result themselves.
        /// </summary>
        protected async Task<IOperationResult> SetupInvitationsAsync(CancellationToken token)
        {
            using (IViewContext childContext = ViewContext.CreateChild())
            {
                OperationResult<FriendsCenterInvitationsData> result = await _friendsCommunicationService.GetPendingInvitationsAsync(childContext, token);
                if (result.IsCompleted)
                {
                    FriendsCenterInvitationsData invitationsData = result.Result;
                    _totalCount = invitationsData.TotalCount;
                    Invitations = invitationsData.Invitations.Select(x => new FriendsCenterInvitationElementDataModel(x)).ToList();

                    if (Invitations == null)
                    {
                        return OperationResult.Cancelled;
                    }

                    // The badge takes its number from the count repository, not from the list just
                    // fetched.
                    FriendsRequestsView.SetRequestsAmount(_invitationsCountRepository.Count.NewInvitations);
                }

                return result;
            }
        }

        /// <summary>
        /// Example: last loaded total 4 and repository total 5 leads to a reload and rebuild; equal
        /// totals skip straight to SetViewedNotifications. A reload that is cancelled, or one
        /// finishing after the controller stopped, skips the notification step as well.
        /// </summary>
        private async void OnInvitationCountChanged(InvitationsCountModel invitationsCount)
        {
            if (invitationsCount.TotalInvitations != _totalCount)
            {
                IOperationResult result = await SetupInvitationsAsync(StopToken);
                if (IsControllerDead || result.IsCancelled)
                {
                    return;
                }

                BuildDataTable();
            }

            SetViewedNotifications(invitationsCount);
        }

        private async void OnAcceptClicked(IFriendsCenterInvitationElementTemplateView view, FriendsCenterInvitationElementDataModel model)
        {
            // Accept and decline share one flow and differ only in the service method passed in.
            await ProcessInvitationAsync(view, model, _friendsCommunicationService.AcceptInvitationAsync);
        }

        private async void OnDeclineClicked(IFriendsCenterInvitationElementTemplateView view, FriendsCenterInvitationElementDataModel model)
        {
            await ProcessInvitationAsync(view, model, _friendsCommunicationService.DeclineInvitationAsync);
        }

        private async void OnAvatarClicked(IFriendsCenterInvitationElementTemplateView view, FriendsCenterInvitationElementDataModel model)
        {
            // Builds a UserModel from the inviter's profile and frame, then opens that user's
            // inventory on the CollectionItems tab.
            UserProfileModel profile = model.User.Profile;
            UserModel user = new UserModel(profile.UserName, profile.UserId, profile.Avatar, model.User.FrameId);
            using (IViewContext childContext = ViewContext.CreateChild())
            {
                await _openFriendInventoryCommand.ExecuteAsync(this, InventoryTab.CollectionItems, user, childContext);
            }
        }

        private async void OnInviteFriendsClicked()
        {
            InstrumentInviteClicked();

            // The handler detaches itself while the invite runs, so repeated clicks do nothing
            // until it is attached again, either on the early-exit path or after the call.
            _moreFriendsDataModel.InviteClicked -= OnInviteFriendsClicked;

            _friendsSelectionBehavior.DisableAllFriends();
            OperationResult<SendMessageResponse> result;
            using (IViewContext childViewContext = ViewContext.CreateChild())
            {
                bool isAllowedToSendRequest = await _checkSocialNetworkPermissionCommand.RequestAsync(SocialNetworkPermission.friends, SocialNetworkPermissionRequestSource.InviteFriend);
                // On denial or after the controller stopped, the method exits early. Selection and
                // the click handler are restored only if the controller is still alive.
                if (IsControllerDead || !isAllowedToSendRequest)
                {
                    if (!IsControllerDead)
                    {
                        _friendsSelectionBehavior.EnableAllFriends();
                        _moreFriendsDataModel.InviteClicked += OnInviteFriendsClicked;
                    }

                    return;
                }

                // Builds a retry and error-handling wrapper around the invite call. A user cancel
                // is ignored with a null response, expected errors are ignored, and a NoPermission
                // error runs OnNoPermissionErrorAsync. The call itself sends an InviteFriend
                // message with an empty friend list.
                result = await _executionStrategyBuilderFactory()
                                .ShowConnectionLostPopupAndRetryIfNoInternet(childViewContext, StopToken)
                                .CancelIfSocialNetworkAuthException()
                                .IgnoreIf<SocialNetworkException, SendMessageResponse>(null, e => e.ErrorType == SocialErrorType.CanceledByUser)
                                .IgnoreIf<SocialNetworkException>(e => e.ErrorType == SocialErrorType.Expected)
                                .ExecuteIf<SocialNetworkException>(OnNoPermissionErrorAsync,
                                                                   e => e.ErrorType == SocialErrorType.NoPermission)
                                .ShowErrorPopupIfRecoverableException(616,
                                                                      childViewContext,
                                                                      StopToken)
                                .Build<SendMessageResponse>()
                                .ExecuteAsync(() => _friendRequestFacade.InviteFriendsAsync(System.Array.Empty<FriendViewModel>(), MessageType.InviteFriend), StopToken);
            }

            _friendsSelectionBehavior.EnableAllFriends();
            _moreFriendsDataModel.InviteClicked += OnInviteFriendsClicked;

            // A null Result covers the case where the user cancelled. Only commands whose IsOk
            // flag is set are counted toward the notification.
            if (result.IsCompleted && result.Result != null)
            {
                int successfullyInvitedCount = result.Result.commands.Count(c => c.IsOk);
                if (successfullyInvitedCount > 0)
                {
                    _inGameNotificationsFacade.ShowInviteFriendNotification(successfullyInvitedCount);
                }
            }
        }
        
        private async void OnOthersClicked(IFriendsCenterMoreFriendsTemplateView template)
        {
            InstrumentOthersClicked();

            string shareLink;
            // The spinner covers the whole view context only while the tracked invite link is
            // being fetched.
            using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerOverlay))
            {
                shareLink = await _linkTrackerService.GetInviteFriendsLinkAsync(InviteChannelType.TextCommunicator);
            }

            // The message body is the configured invite text, then one space, then the link.
            _textCommunicator.SendOthers(_inviteSettings.PopupTitle, _inviteSettings.Subject, _inviteSettings.Text + " " + shareLink);

            if(_bingoSocialNetworkSettings.IsFacebookFeaturesDisabled)
            {
                template.AnimateCopyLink();
            }
        }

        /// <summary>
        /// Shows a spinner over the loading container and disables the row's buttons, then calls
        /// the service with the inviter's user id and the source "Friends Center". The buttons are
        /// re-enabled only when the call is cancelled; after completion or failure they stay
        /// disabled.
        /// </summary>
        private async Task ProcessInvitationAsync(IFriendsCenterInvitationElementTemplateView view, FriendsCenterInvitationElementDataModel model, Func<string, string, IViewContext, CancellationToken, Task<IOperationResult>> processTask)
        {
            using (_overlayFactory.ShowSpinner(FriendsRequestsView.LoadingContainer))
            using (IViewContext childContext = ViewContext.CreateChild())
            {
                view.DisableButtons();

                IOperationResult result = await processTask(model.User.Profile.UserId, "Friends Center", childContext, StopToken);
                if (result.IsCancelled)
                {
                    view.EnableButtons();
                }
            }
        }

        /// <summary>
        /// Returns a flag set. For example, native invites supported with invites enabled, plus a
        /// social account, gives Facebook|CopyLink. Neither condition gives None, and
        /// BuildDataTable then adds no invite block. When Facebook features are disabled, the
        /// method returns Facebook alone and skips the other checks.
        /// </summary>
        private InviteFriendsButtonsVisibility GetButtonsToShow()
        {
            if (_bingoSocialNetworkSettings.IsFacebookFeaturesDisabled)
            {
                return InviteFriendsButtonsVisibility.Facebook;
            }

            var visibility = InviteFriendsButtonsVisibility.None;
            if (_authenticatedSession.SupportsNativeInvites && _inviteSettings.Enabled)
            {
                visibility |= InviteFriendsButtonsVisibility.Facebook;
            }

            if (_authenticationInfo.IsSocialAccount)
            {
                visibility |= InviteFriendsButtonsVisibility.CopyLink;
            }

            return visibility;
        }

        /// <summary>
        /// Runs when the invite fails with a NoPermission error, firing the NoFriendsPermission
        /// featured trigger with this controller as context.
        /// </summary>
        private Task OnNoPermissionErrorAsync(SocialNetworkException ex)
        {
            return _featuredTriggeringSystem.TriggerAsync(PredefinedTriggeringParams.NoFriendsPermission, this);
        }
    }
}
