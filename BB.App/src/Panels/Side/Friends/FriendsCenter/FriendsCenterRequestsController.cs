/*
 * Shows or hides the friend-requests page of the Friends Center and reports analytics for its
 * buttons, on top of the shared request-table logic in FriendsCenterRequestsControllerBase. The
 * base class loads invitations into the shared Invitations list and wires the table events, then
 * calls OnStartInternal, which may open the page at once and subscribes to the requests button.
 * Opening the page loads invitations if the list is still null, rebuilds the table and then marks
 * every request as viewed. Count updates from the base class end in SetViewedNotifications, which
 * either marks requests viewed or updates the badge, depending on whether the page is open.
 */
using BB.Controllers;
using BB.Features.Bsn;
using BB.Features.Bsn.Invitations;
using BB.Features.Bsn.Shared.Models;
using BB.Features.Bsn.Shared.Views;
using BB.Features.Communication;
using BB.Features.FeaturedSystem.Triggering;
using BB.Features.GiftCenter;
using BB.Features.IdentityVerification;
using BB.Features.InGameNotifications;
using BB.Features.Inventory;
using BB.Features.InviteFriends;
using BB.Features.LinkTrackerService;
using BB.Features.SocialNetwork;
using BB.Features.SocialNetwork.Friends.Analytics;
using BB.Features.SocialNetwork.Friends.Communication;
using BB.Features.SocialNetwork.Friends.Models;
using BB.Features.TextCommunicator;
using BB.Features.User.Models;
using BB.SocialNetwork;
using Core;
using DynamicConfig;
using System;
using System.Linq;
using BB.Features.ErrorHandling;
using BB.App.Panels.Side.Friends.FriendsCenter.Views;
using BB.Features.Communication.Gifts.Dto;

namespace BB.App.Panels.Side.Friends.FriendsCenter
{
    public class FriendsCenterRequestsController : FriendsCenterRequestsControllerBase
    {
        private readonly Parameters _parameters;
        private readonly IBingoSocialRelationsAnalytics _bingoSocialRelationsAnalytics;
        private readonly IOverlayFactory _overlayFactory;
        /// <summary>
        /// The same view object is also returned by FriendsRequestsView, so the base class and this
        /// class act on one component.
        /// </summary>
        private readonly IFriendsCenterRequestsComponent _friendsRequestsView;

        public FriendsCenterRequestsController(ISocialNetworkFriendsCommunicationService friendsCommunicationService,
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
                                               Parameters parameters,
                                               IInvitationsCountRepository invitationsCountRepository,
                                               IOpenFriendInventoryCommand openFriendInventoryCommand,
                                               IBingoSocialRelationsAnalytics bingoSocialRelationsAnalytics,
                                               IBingoSocialNetworkSettings bingoSocialNetworkSettings,
                                               ICheckSocialNetworkPermissionCommand checkSocialNetworkPermissionCommand,
                                               AuthenticatedSession authenticatedSession) :
            base(friendsCommunicationService,
                 dynamicConfig,
                 executionStrategyBuilderFactory,
                 friendRequestFacade,
                 featuredTriggeringSystem,
                 inGameNotificationsFacade,
                 overlayFactory,
                 linkTrackerService,
                 textCommunicator,
                 inviteSettings,
                 authenticationInfo,
                 invitationsCountRepository,
                 openFriendInventoryCommand,
                 bingoSocialNetworkSettings,
                 checkSocialNetworkPermissionCommand,
                 authenticatedSession)
        {
            _overlayFactory = overlayFactory;
            _bingoSocialRelationsAnalytics = bingoSocialRelationsAnalytics;
            _parameters = parameters;
            _friendsRequestsView = parameters.FriendsCenterRequestsView;
        }

        /// <summary>
        /// Exposes the requests component to the base class, which uses it for table data, the
        /// badge amount, the loading container and row events.
        /// </summary>
        protected override IFriendsCenterRequestsTableComponent FriendsRequestsView => _friendsRequestsView;

        protected override void OnStartInternal()
        {
            // The base OnStart reaches this point only after the first invitation load returned
            // without being cancelled, so the page can open with data already in Invitations.
            if (_parameters.OpenRequestsPanelAtStart)
            {
                ChangeRequestTabVisibility();
            }

            // Paired with the removal in OnStop, so the handler is attached once for each start.
            _friendsRequestsView.RequestsButtonClicked += OnRequestsButtonClicked;
        }

        protected override void OnStop()
        {
            // Detaches this class's handler before base.OnStop detaches the table and repository
            // handlers.
            _friendsRequestsView.RequestsButtonClicked -= OnRequestsButtonClicked;

            base.OnStop();
        }

        /// <summary>
        /// Runs after the base class has reloaded invitations if the total changed. While the page
        /// is visible, new requests are marked viewed at once; otherwise only the badge shows the
        /// NewInvitations count.
        /// </summary>
        protected override void SetViewedNotifications(InvitationsCountModel invitationsCount)
        {
            if (_friendsRequestsView.RequestsPageActive)
            {
                SendViewedNotification();
            }
            else
            {
                FriendsRequestsView.SetRequestsAmount(invitationsCount.NewInvitations);
            }
        }

        protected override void InstrumentInviteClicked()
        {
            // Both invite analytics calls report the NoFriendsReward source, the block shown when
            // there are fewer than two requests.
            _bingoSocialRelationsAnalytics.InviteFbFriendButtonClicked(BsnFriendsAnalyticsSource.NoFriendsReward);
        }

        protected override void InstrumentOthersClicked()
        {
            _bingoSocialRelationsAnalytics.InviteFriendButtonClicked(BsnFriendsAnalyticsSource.NoFriendsReward);
        }

        private void OnRequestsButtonClicked()
        {
            // The analytics call must run before the toggle, because it checks whether the page is
            // active and logs only when the page is about to open.
            InstrumentFriendRequestsButtonClick();
            ChangeRequestTabVisibility();
        }

        private void InstrumentFriendRequestsButtonClick()
        {
            if (_friendsRequestsView.RequestsPageActive)
            {
                return;
            }

            // A null list counts as 0. For example, 3 invitations with 1 already viewed gives 2.
            int newRequests = Invitations?.Count(x => !x.IsViewed) ?? 0;

            _bingoSocialRelationsAnalytics.OpenFriendsRequestsTabButtonClicked(newRequests);
        }

        /// <summary>
        /// async void toggle. Hiding is immediate. Showing may first await a load, and that load is
        /// abandoned if the controller stopped or the call was cancelled; the using block removes
        /// the spinner on both paths.
        /// </summary>
        private async void ChangeRequestTabVisibility()
        {
            if (_friendsRequestsView.RequestsPageActive)
            {
                _friendsRequestsView.Hide();
            }
            else
            {
                _friendsRequestsView.Show();

                if (Invitations == null)
                {
                    using (_overlayFactory.ShowSpinner(_friendsRequestsView.LoadingContainer))
                    {
                        IOperationResult result = await SetupInvitationsAsync(StopToken);
                        if (IsControllerDead || result.IsCancelled)
                        {
                            return;
                        }
                    }
                }

                // The table is built before SendViewedNotification flags items as viewed, so
                // requests seen for the first time still appear under the "New" header.
                BuildDataTable();

                SendViewedNotification();
            }
        }

        /// <summary>
        /// Construction-time options: whether the requests page opens on start, and the view
        /// component the controller drives.
        /// </summary>
        public sealed class Parameters
        {
            public readonly bool OpenRequestsPanelAtStart;
            public readonly IFriendsCenterRequestsComponent FriendsCenterRequestsView;

            public Parameters(bool openRequestsPanelAtStart, IFriendsCenterRequestsComponent friendsCenterRequestsComponent)
            {
                OpenRequestsPanelAtStart = openRequestsPanelAtStart;
                FriendsCenterRequestsView = friendsCenterRequestsComponent;
            }
        }
    }
}
