/*
 * Listens for social-network notification events once startup resources are preloaded, queues each
 * allowed one with the shared notification service, and updates invitation counts and friend
 * events for invite and accept notifications whether or not they are shown. When the queue runs a
 * notification, ShowNotificationAsync builds the view that matches the model type, puts it on the
 * canvas, holds the view context lock while it is displayed, and turns the view's result into
 * accept, decline, inventory or analytics calls. OnStart subscribes and starts the communication
 * service only after a preload that was not cancelled, and OnStop undoes both steps in reverse
 * order. A displayed view ends early when either StopToken or the queue's own token is cancelled.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Monosyne.Scene.V3;
using Monosyne.Utils;
using BB.Assets;
using BB.Controllers;
using BB.Features.Bsn.Notifications.Communication;
using BB.Features.Bsn.Notifications.Infrastructure;
using BB.Features.Bsn.Notifications.Models;
using BB.Features.Bsn.Notifications.Views;
using BB.Features.Inventory;
using BB.Features.Resources.Loader;
using BB.Features.User.Models;
using PackageAttributes;
using BB.Features.InGameNotifications;
using BB.Features.SocialNetwork.Friends.Analytics;
using BB.Features.Bsn.Invitations;
using BB.Features.SocialNetwork.Friends.Communication;
using BB.Features.SocialNetwork.Friends.Events;

namespace BB.Features.Bsn.Notifications
{
    public class BsnNotificationController : ControllerBase
    {
        readonly IPreloadResourcesCommand _preloadResourcesCommand;
        readonly IUiFactory _uiFactory;
        readonly IBsnNotificationsPathResolver _notificationsPathResolver;
        readonly ISocialNetworkFriendsCommunicationService _communicationService;
        readonly IBsnNotificationsSettings _bsnNotificationsSettings;
        readonly IBsnNotificationsCommunicationService _bsnNotificationsCommunicationService;
        /// <summary>
        /// Supplies the skip counter that can hide invite notifications while leaving other
        /// notification types visible.
        /// </summary>
        readonly IBsnNotificationsStateHolder _bsnNotificationsStateHolder;
        readonly IOpenFriendInventoryCommand _openInventoryCommand;
        /// <summary>
        /// Receives the sender's user id for every invite notification, including invites that are
        /// never displayed.
        /// </summary>
        readonly IInvitationsCountRepository _invitationsCountRepository;
        readonly IBingoSocialRelationsAnalytics _bingoSocialRelationsAnalytics;
        readonly IBsnFriendsEventDispatcher _bsnFriendsEventDispatcher;
        readonly IBingoSocialNetworkSettings _bingoSocialNetworkSettings;
        /// <summary>
        /// Source of NotificationTriggered; OnNotificationTriggered is attached only between a
        /// completed OnStart and OnStop.
        /// </summary>
        readonly IBsnFriendsEventProducer _bsnFriendsEventProducer;
        readonly INotificationService _notificationService;
        
        
        public BsnNotificationController(
            IPreloadResourcesCommand preloadResourcesCommand,
            IUiFactory uiFactory,
            IBsnNotificationsPathResolver notificationsPathResolver,
            ISocialNetworkFriendsCommunicationService communicationService,
            IBsnNotificationsSettings bsnNotificationsSettings,
            IBsnNotificationsCommunicationService bsnNotificationsCommunicationService,
            IBsnNotificationsStateHolder bsnNotificationsStateHolder,
            IOpenFriendInventoryCommand openInventoryCommand,
            IBingoSocialRelationsAnalytics bingoSocialRelationsAnalytics,
            IInvitationsCountRepository invitationsCountRepository,
            IBsnFriendsEventDispatcher bsnFriendsEventDispatcher,
            IBingoSocialNetworkSettings bingoSocialNetworkSettings, 
            IBsnFriendsEventProducer bsnFriendsEventProducer,
            INotificationService notificationService)
        {
            _preloadResourcesCommand = preloadResourcesCommand;
            _uiFactory = uiFactory;
            _notificationsPathResolver = notificationsPathResolver;
            _communicationService = communicationService;
            _bsnNotificationsSettings = bsnNotificationsSettings;
            _bsnNotificationsCommunicationService = bsnNotificationsCommunicationService;
            _bsnNotificationsStateHolder = bsnNotificationsStateHolder;
            _openInventoryCommand = openInventoryCommand;
            _bingoSocialRelationsAnalytics = bingoSocialRelationsAnalytics;
            _invitationsCountRepository = invitationsCountRepository;
            _bsnFriendsEventDispatcher = bsnFriendsEventDispatcher;
            _bingoSocialNetworkSettings = bingoSocialNetworkSettings;
            _bsnFriendsEventProducer = bsnFriendsEventProducer;
            _notificationService = notificationService;
        }
        
        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }

        /// <summary>
        /// The subscription and the service start come after the awaited preload, so
        /// OnNotificationTriggered cannot run before the BNG checkpoint resources are loaded; with
        /// TryUntilSuccess the wait can last until cancellation.
        /// </summary>
        protected override async void OnStart()
        {
            await _preloadResourcesCommand.ExecuteAsync(Checkpoints.BNG, ViewContext, StopToken, PreloadMode.TryUntilSuccess, false);
            // If the controller was stopped during the preload, return here so the handler and the
            // communication service are not left active after stop.
            if (StopToken.IsCancellationRequested) return;

            _bsnFriendsEventProducer.NotificationTriggered += OnNotificationTriggered;

            _bsnNotificationsCommunicationService.Start();
        }

        protected override void OnStop()
        {
            _bsnNotificationsCommunicationService.Stop();
            _bsnFriendsEventProducer.NotificationTriggered -= OnNotificationTriggered;
        }

        protected override void OnDispose()
        {
        }

        /// <summary>
        /// Display and bookkeeping are separate: the first check gates only the queued view, while
        /// the switch always runs. Example: the feature is active and InviteNotificationEnabled is
        /// true, but a skip scope is open, so IsInviteNotificationsActive is false; no view is
        /// queued, yet the inviter's id is still added to the count and an invitation-pending event
        /// is dispatched.
        /// </summary>
        private void OnNotificationTriggered(IBsnNotificationModel notification)
        {
            // Non-invite notifications need only the feature flag; invite notifications
            // additionally need the user setting and no open skip scope.
            if (_bingoSocialNetworkSettings.IsNotificationsFeatureActive
                && (!(notification is BsnInviteNotificationModel) || (_bsnNotificationsSettings.InviteNotificationEnabled && _bsnNotificationsStateHolder.IsInviteNotificationsActive)))
            {
                // The lambda runs later, when the notification service schedules it, and receives
                // the service's token; the captured model is the one from this event.
                _notificationService.AddNotification(NotificationType.Bsn, token => ShowNotificationAsync(notification, token));
            }

            switch (notification)
            {
                case BsnInviteNotificationModel inviteNotification:
                {
                    string userId = inviteNotification.UserInfoModel.Profile.UserId;
                    _invitationsCountRepository.Add(userId);
                    _bsnFriendsEventDispatcher.DispatchInvitationPendingEvent(userId);
                    break;
                }

                case BsnAcceptNotificationModel acceptNotification:
                {
                    _bsnFriendsEventDispatcher.DispatchFriendAddedEvent(acceptNotification.UserInfoModel.Profile.UserId);
                    break;
                }
            }
        }

        /// <summary>
        /// Runs inside the notification queue; it completes only after the view returns a result or
        /// its linked token is cancelled.
        /// </summary>
        private async Task ShowNotificationAsync(IBsnNotificationModel notification, CancellationToken token)
        {
            (IBsnNotificationView view, IDisposable discardable) = CreateView(notification);
            view.SetDisplayTime(_bsnNotificationsSettings.Duration);

            // The usings are disposed in reverse order: the lock is released first, then the token
            // source, then the view leaves the canvas, and only then is the discardable disposed.
            using (discardable)
            using (AddToCanvas(view))
            using (CancellationTokenSource linkedTokenSource = CancellationTokenSource.CreateLinkedTokenSource(StopToken, token))
            using (await ViewContext.LockAsync(linkedTokenSource.Token))
            {
                BsnNotificationInvitationResult popupResult = await view.ShowAsync(linkedTokenSource.Token);
                // A result that arrives after cancellation is dropped, so no accept, decline,
                // inventory or analytics call is made after stop.
                if (linkedTokenSource.Token.IsCancellationRequested) return;

                HandlePopupResult(notification, popupResult);
            }
        }

        /// <summary>
        /// Picks the view type and resource path from the model's runtime type. Any other model
        /// type throws InvalidOperationException, which surfaces only when the queued callback
        /// runs, since OnNotificationTriggered queues every model it accepts.
        /// </summary>
        private (IBsnNotificationView view, IDisposable discardable) CreateView(IBsnNotificationModel notification)
        {
            switch (notification)
            {
                case BsnInviteNotificationModel inviteModel:
                {
                    IBsnInvitationNotificationView view = _uiFactory.Create<IBsnInvitationNotificationView>(_notificationsPathResolver.GetInviteNotificationViewPath());
                    IDisposable discardable = AppearedEventProcessing(
                        view,
                        () => _bingoSocialRelationsAnalytics.SendFriendRequestNotificationImpression()
                    );
                    view.SetupView(inviteModel);
                    return (view, discardable);
                }

                case BsnAcceptNotificationModel acceptModel:
                {
                    IBsnFriendNotificationView view = _uiFactory.Create<IBsnFriendNotificationView>(_notificationsPathResolver.GetAcceptNotificationViewPath());
                    IDisposable discardable = AppearedEventProcessing(
                        view,
                        () => _bingoSocialRelationsAnalytics.SendFriendApprovalNotificationImpression()
                    );
                    view.SetupView(acceptModel);
                    return (view, discardable);
                }
                    
                case BsnConsentNotificationModel _:
                {
                    // The consent view takes no setup call, so the model's contents are not used.
                    IBsnNotificationView view = _uiFactory.Create<IBsnNotificationView>(_notificationsPathResolver.GetConsentNotificationViewPath());
                    IDisposable discardable = new DisposableSource(view.Dispose);
                    return (view, discardable);
                }
                
                case BsnSyncFriendNotificationModel model:
                {
                    IBsnSyncFriendsNotificationView view = _uiFactory.Create<IBsnSyncFriendsNotificationView>(_notificationsPathResolver.GetSyncFriendsNotificationViewPath());
                    IDisposable discardable = new DisposableSource(view.Dispose);
                    view.SetupView(model);
                    
                    return (view, discardable);
                }

                default:
                    throw new InvalidOperationException($"Cannot create notification view base on model type {notification.GetType()}");
            }
        }

        /// <summary>
        /// Invite results cover all five values, and any other value throws
        /// ArgumentOutOfRangeException; accept results react only to OpenInventory; consent and
        /// sync results are ignored.
        /// </summary>
        private void HandlePopupResult(IBsnNotificationModel notification, BsnNotificationInvitationResult result)
        {
            switch (notification)
            {
                case BsnInviteNotificationModel inviteModel:
                {
                    switch (result)
                    {
                        case BsnNotificationInvitationResult.Decline:
                            DeclineInvitation(inviteModel.UserInfoModel.Profile.UserId);
                            break;

                        case BsnNotificationInvitationResult.Accept:
                            AcceptInvitation(inviteModel.UserInfoModel.Profile.UserId);
                            break;

                        case BsnNotificationInvitationResult.Cancel:
                            _bingoSocialRelationsAnalytics.SendIgnoreFriendRequestNotification();
                            break;

                        case BsnNotificationInvitationResult.Timeout:
                            _bingoSocialRelationsAnalytics.SendTimeoutNotification();
                            break;

                        case BsnNotificationInvitationResult.OpenInventory:
                            OpenUserInventory(inviteModel.UserInfoModel);
                            break;

                        default:
                            throw new ArgumentOutOfRangeException(nameof(result));
                    }

                    break;
                }

                case BsnAcceptNotificationModel acceptModel:
                {
                    switch (result)
                    {
                        case BsnNotificationInvitationResult.OpenInventory:
                            OpenUserInventory(acceptModel.UserInfoModel);
                            break;
                    }

                    break;
                }
            }
        }

        /// <summary>
        /// Returns a disposable that removes the same delegate instance it added, so the impression
        /// handler lives exactly as long as the using block in ShowNotificationAsync.
        /// </summary>
        static IDisposable AppearedEventProcessing(IBsnNotificationView view, Action appearedAction)
        {
            view.Appeared += appearedAction;
            return new DisposableSource(() => view.Appeared -= appearedAction);
        }

        /// <summary>
        /// Pairs AddChild with a disposable RemoveChild, so the view leaves the canvas on every
        /// exit from ShowNotificationAsync, including exceptions.
        /// </summary>
        private IDisposable AddToCanvas(IContentView view)
        {
            Canvas.AddChild(view);
            return new DisposableSource(() => { Canvas.RemoveChild(view); });
        }

        /// <summary>
        /// Because this is async void, HandlePopupResult returns before the request finishes, and
        /// the view lock is released while the decline is still running; the returned operation
        /// result is not examined.
        /// </summary>
        private async void DeclineInvitation(string userId)
        {
            _bingoSocialRelationsAnalytics.SendNotificationDeclineClicked();
            await _communicationService.DeclineInvitationAsync(userId, "Notification", ViewContext, StopToken);
        }
        
        /// <summary>
        /// Same fire-and-forget shape as DeclineInvitation; the accept-clicked analytics event is
        /// sent before the request starts, regardless of its outcome.
        /// </summary>
        private async void AcceptInvitation(string userId)
        {
            _bingoSocialRelationsAnalytics.SendNotificationAcceptClicked();
            await _communicationService.AcceptInvitationAsync(userId, "Notification", ViewContext, StopToken);
        }

        /// <summary>
        /// Builds a UserModel from the notification's profile name, id and avatar plus its frame id
        /// and friend flag, then opens the UserInfo tab with this controller passed as the first
        /// argument.
        /// </summary>
        private async void OpenUserInventory(BsnNotificationUserInfoModel infoModel)
        {
            await _openInventoryCommand.ExecuteAsync(
                this,
                InventoryTab.UserInfo,
                new UserModel(
                    infoModel.Profile.UserName,
                    infoModel.Profile.UserId,
                    infoModel.Profile.Avatar,
                    infoModel.FrameId,
                    infoModel.IsFriend
                ),
                ViewContext
            );
        }
    }
}
