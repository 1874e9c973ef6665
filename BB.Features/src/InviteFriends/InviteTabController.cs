/*
 * Runs the invite tab of the invite friends popup and shares the popup instance with the tabs
 * controller. On start it picks the popup's invite layout from the Facebook settings, login
 * platform and native invite support, shows the invite reward when the session has one, and
 * listens for the invite and others buttons. The invite button requests the app-requests
 * permission, sends incentivized invites and shows an in-game notification counting the successful
 * commands. The others button fetches a tracked invite link and hands it to the text communicator.
 */
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.Bsn;
using BB.Features.Communication;
using BB.Features.Communication.Gifts.Dto;
using BB.Features.ErrorHandling;
using BB.Features.GiftCenter;
using BB.Features.GiftCenter.Models;
using BB.Features.InGameNotifications;
using BB.Features.LinkTrackerService;
using BB.Features.SocialNetwork;
using BB.Features.SocialNetwork.Friends.Analytics;
using BB.Features.TextCommunicator;
using BB.Features.Utils;
using BB.SocialNetwork;
using Core;
using Core.Utils;
using BB.Features.InviteFriends.Views;
using BB.Features.SocialNetwork.Friends;
using DynamicConfig;

namespace BB.Features.InviteFriends
{
    public class InviteTabController : ControllerBase
    {
        public sealed class Parameters
        {
            public readonly IInviteFriendsPopup InviteFriendsPopup;

            public Parameters(IInviteFriendsPopup inviteFriendsPopup)
            {
                InviteFriendsPopup = inviteFriendsPopup;
            }
        }

        readonly GameSession _session;
        readonly InviteSettings _inviteSettings;

        readonly IBingoSocialRelationsAnalytics _bingoSocialRelationsAnalytics;

        readonly ITextCommunicator _textCommunicator;
        readonly IOverlayFactory _overlayFactory;
        readonly ILinkTrackerService _linkTrackerService;

        /// <summary>
        /// Built with the select limit from dynamic config. In this class it is used only to
        /// disable all friends before a send and re-enable them afterwards.
        /// </summary>
        readonly FriendsSelectionBehavior _friendsSelectionBehavior;

        /// <summary>
        /// Invoked on each invite send to obtain the network execution strategy builder for that
        /// request.
        /// </summary>
        readonly System.Func<INetworkExecutionStrategyBuilder> _executionStrategyBuilderFactory;

        readonly ISendFriendRequestFacade _friendRequestFacade;
        readonly IInGameNotificationsFacade _inGameNotificationsFacade;
        readonly IInviteFriendsPopup _popup;
        readonly IBingoSocialNetworkSettings _bingoSocialNetworkSettings;
        readonly ICheckSocialNetworkPermissionCommand _checkSocialNetworkPermissionCommand;
        readonly AuthenticatedSession _authenticatedSession;

        public InviteTabController(
            Parameters parameters,
            GameSession session,
            InviteSettings inviteSettings,
            IBingoSocialRelationsAnalytics bingoSocialRelationsAnalytics,
            ITextCommunicator textCommunicator,
            IOverlayFactory overlayFactory,
            ILinkTrackerService linkTrackerService,
            System.Func<INetworkExecutionStrategyBuilder> executionStrategyBuilderFactory,
            ISendFriendRequestFacade friendRequestFacade,
            IInGameNotificationsFacade inGameNotificationsFacade,
            IDynamicConfig dynamicConfig,
            IBingoSocialNetworkSettings bingoSocialNetworkSettings,
            ICheckSocialNetworkPermissionCommand checkSocialNetworkPermissionCommand,
            AuthenticatedSession authenticatedSession
        )
        {
            _session = session;
            _inviteSettings = inviteSettings;
            _bingoSocialRelationsAnalytics = bingoSocialRelationsAnalytics;
            _textCommunicator = textCommunicator;
            _overlayFactory = overlayFactory;
            _linkTrackerService = linkTrackerService;
            _executionStrategyBuilderFactory = executionStrategyBuilderFactory;
            _friendRequestFacade = friendRequestFacade;
            _inGameNotificationsFacade = inGameNotificationsFacade;
            _bingoSocialNetworkSettings = bingoSocialNetworkSettings;
            _popup = parameters.InviteFriendsPopup;
            _checkSocialNetworkPermissionCommand = checkSocialNetworkPermissionCommand;
            _authenticatedSession = authenticatedSession;
            int limit = dynamicConfig.Get<int>("gift_center:select_limit");
            _friendsSelectionBehavior = new FriendsSelectionBehavior(limit);
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }

        protected override void OnStart()
        {
            SetupPopup();

            _popup.InviteClicked += OnInviteClicked;
            _popup.OthersClicked += OnOthersClicked;
        }

        protected override void OnStop()
        {
            _popup.InviteClicked -= OnInviteClicked;
            _popup.OthersClicked -= OnOthersClicked;
        }

        protected override void OnDispose()
        {
        }

        /// <summary>
        /// This is async void because it is an event handler. The analytics event is sent before
        /// the invite flow starts.
        /// </summary>
        async void OnInviteClicked()
        {
            _bingoSocialRelationsAnalytics.InviteFbFriendButtonClicked(BsnFriendsAnalyticsSource.InvitePopup);
            await InviteFriendsAsync();
        }

        async void OnOthersClicked()
        {
            _bingoSocialRelationsAnalytics.InviteFriendButtonClicked(BsnFriendsAnalyticsSource.InvitePopup);
            string link;
            // The spinner overlay is shown only while the link is fetched and is removed before
            // SendOthers runs.
            using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerOverlay))
            {
                link = await _linkTrackerService.GetInviteFriendsLinkAsync(InviteChannelType.Other);
            }

            // The controller may have stopped during the fetch. In that case the text communicator
            // is skipped.
            if (IsControllerDead)
                return;

            // The invite text and the link are joined with one space, so text "Join me!" and link
            // L give "Join me! L".
            _textCommunicator.SendOthers(_inviteSettings.PopupTitle, _inviteSettings.Subject,
                _inviteSettings.Text + " " + link);

            // With Facebook features disabled, the invite link component is animated after
            // sending.
            if (_bingoSocialNetworkSettings.IsFacebookFeaturesDisabled)
            {
                _popup.InviteLinkComponent.Animate();
            }
        }

        async Task InviteFriendsAsync()
        {
            // Friend rows are disabled while the request runs. The re-enable below comes after the
            // using blocks have released events, loading and the child context.
            _friendsSelectionBehavior.DisableAllFriends();
            OperationResult<SendMessageResponse> result;

            // Events are blocked, a loading state is shown and a child view context hosts any
            // popups from the strategy. All three are disposed when the block exits.
            using (_popup.BlockEvents())
            using (_popup.ShowLoading(false))
            using (IViewContext hudCtx = ViewContext.CreateChild())
            {
                var hasPermission = await _checkSocialNetworkPermissionCommand.RequestAsync(
                    SocialNetworkPermission.AppRequests,
                    SocialNetworkPermissionRequestSource.AskAppRequestsPermissionScreen);

                // A stopped controller or a refused permission ends the flow here without sending.
                if (IsControllerDead || !hasPermission)
                    return;

                // The strategy shows a connection-lost popup and retries when there is no
                // internet, cancels on social network auth errors, and turns access-denied into a
                // null result. It ignores auto-cancels, closes the popup when the app-request
                // permission is denied, and shows a message-not-sent popup for other recoverable
                // errors. The invite itself is sent with an empty friend array as incentivized
                // invites.
                result = await _executionStrategyBuilderFactory()
                    .ShowConnectionLostPopupAndRetryIfNoInternet(hudCtx, StopToken)
                    .CancelIfSocialNetworkAuthException()
                    .IgnoreIf<SocialNetworkException, SendMessageResponse>(null, e => e.ErrorType == SocialErrorType.AccessDenied)
                    .IgnoreIf<SocialNetworkException>(e => e.ErrorType == SocialErrorType.AutoCanceled)
                    .ExecuteIf<SocialNetworkException>(OnNoPermissionErrorOccuredAsync,
                        e => e.ErrorType == SocialErrorType.AppRequestPermissionDeniedError)
                    .ShowErrorPopupIfRecoverableException(Errors.MessageNotSent, hudCtx, StopToken)
                    .Build<SendMessageResponse>()
                    .ExecuteAsync(() => _friendRequestFacade.InviteFriendsAsync(new FriendViewModel[0], MessageType.IncentivizedInvites), StopToken);
            }

            _friendsSelectionBehavior.EnableAllFriends();

            // A result that did not complete, or the null result produced for access denied, ends
            // here without a notification.
            if (!result.IsCompleted || result.Result == null)
                return;

            // Only commands marked ok are counted. For example, three commands with two ok show a
            // notification for 2, and zero ok shows nothing.
            int invitedCount = result.Result.commands.Count(c => c.IsOk);
            if (invitedCount > 0)
                _inGameNotificationsFacade.ShowInviteFriendNotification(invitedCount);
        }

        Task OnNoPermissionErrorOccuredAsync(SocialNetworkException ex)
        {
            // Closing with NoPermissionsErrorOccurred lets the tabs controller run the
            // no-friends-permission trigger when the popup result arrives.
            ClosePopup(InviteFriendsPopupResult.NoPermissionsErrorOccurred);
            return TaskUtils.CompletedTask;
        }

        void ClosePopup(InviteFriendsPopupResult result)
        {
            _popup.DoClose(result);
        }

        void SetupPopup()
        {

            // Reward credits are shown on the tab only when the session reports an invite reward.
            if (_session.HasInviteReward)
            {
                _popup.SetCreditsAmountOnInviteTab(_session.InviteReward);
            }

            // The checks run in order, so disabled Facebook features take precedence over the
            // platform. Disabled features give the web layout and non-Facebook logins get the
            // guest layout. Otherwise both buttons appear when native invites and invite settings
            // are enabled, and the single invite button appears in every other case.
            if (_bingoSocialNetworkSettings.IsFacebookFeaturesDisabled)
            {
                _popup.ShowWebLayout();
            }
            else if (_authenticatedSession.Platform != Platform.Facebook)
            {
                _popup.ShowGuestLayout();
            }
            else if (_authenticatedSession.SupportsNativeInvites && _inviteSettings.Enabled)
            {
                _popup.ShowInviteAndOthersButtons();
            }
            else
            {
                _popup.ShowInviteButton();
            }
        }
    }
}
