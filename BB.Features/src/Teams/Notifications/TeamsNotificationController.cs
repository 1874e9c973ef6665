/*
 * Turns team events into queued in-game notifications and shows each one as a slide-out view on
 * the canvas. Between OnStart and OnStop it listens to three producer events: invites and
 * ready-to-handle events queue a Teams notification whose show delegate the notification service
 * runs later with its own token, and the disabled event turns the Teams type off. Each show
 * delegate loads a view through the factory, sets its display time from settings, adds it to the
 * canvas and holds the ViewContext lock while the view is visible. Claiming rewards shows a
 * spinner overlay, then opens the collect milestones popup with the pending milestones.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.Teams.CollectMilestones;
using BB.Features.Teams.Common;
using BB.Features.Teams.Common.Communication;
using BB.Features.Teams.Common.Events;
using BB.Features.Teams.Common.Models;
using BB.Features.Teams.Notifications.Models;
using BB.Features.Teams.Notifications.Views;
using BB.MonosyneExt;
using Core;
using Monosyne.Scene.V3;
using Monosyne.Utils;
using BB.Features.InGameNotifications;
using BB.Utils;
using Monosyne.Events;

namespace BB.Features.Teams.Notifications
{
    public class TeamsNotificationController : ControllerBase
    {
        private readonly ITeamsEventProducer _teamsEventProducer;
        private readonly INotificationService _notificationService;
        private readonly ITeamsNotificationSettings _teamsNotificationSettings;
        private readonly ITeamsNotificationsViewsFactory _teamsNotificationsViewsFactory;
        private readonly ITeamsCommunicationService _teamsCommunicationService;
        private readonly IOpenTeamsCollectMilestonesPopupCommand _collectMilestonesPopupCommand;
        private readonly IOverlayFactory _overlayFactory;
        /// <summary>
        /// Spinner overlay shown by a claim click, disposed once the view's ShowAsync returns; each
        /// click assigns a new overlay to this field.
        /// </summary>
        private IDisposable _overlayDisposable;

        public TeamsNotificationController(
            ITeamsEventProducer teamsEventProducer,
            INotificationService notificationService,
            ITeamsNotificationSettings teamsNotificationSettings,
            ITeamsNotificationsViewsFactory teamsNotificationsViewsFactory,
            ITeamsCommunicationService teamsCommunicationService,
            IOpenTeamsCollectMilestonesPopupCommand collectMilestonesPopupCommand,
            IOverlayFactory overlayFactory)
        {
            _teamsEventProducer = teamsEventProducer;
            _notificationService = notificationService;
            _teamsNotificationSettings = teamsNotificationSettings;
            _teamsNotificationsViewsFactory = teamsNotificationsViewsFactory;
            _teamsCommunicationService = teamsCommunicationService;
            _collectMilestonesPopupCommand = collectMilestonesPopupCommand;
            _overlayFactory = overlayFactory;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }

        protected override void OnStart()
        {
            // Handlers are attached only between start and stop; OnStop removes the same three, so
            // nothing is queued after a stop.
            _teamsEventProducer.InvitesNotificationReceived.Subscribe(OnInvitesNotificationReceived);
            _teamsEventProducer.NotificationReadyToHandle.Subscribe(OnNotificationReadyToHandle);
            _teamsEventProducer.NotificationDisabled.Subscribe(OnNotificationDisabled);
        }

        protected override void OnStop()
        {
            _teamsEventProducer.InvitesNotificationReceived.Unsubscribe(OnInvitesNotificationReceived);
            _teamsEventProducer.NotificationReadyToHandle.Unsubscribe(OnNotificationReadyToHandle);
            _teamsEventProducer.NotificationDisabled.Unsubscribe(OnNotificationDisabled);
        }

        protected override void OnDispose()
        {
        }

        /// <summary>
        /// The model is captured in the delegate; the service runs the delegate later with its own
        /// cancellation token.
        /// </summary>
        private void OnInvitesNotificationReceived(TeamsInvitesNotificationModel model)
        {
            _notificationService.AddNotification(
                NotificationType.Teams,
                token => ShowNotificationAsync(model, token));
        }

        /// <summary>
        /// The parameter's static type selects the TeamsNotificationModelBase overload of
        /// ShowNotificationAsync, not the invites one.
        /// </summary>
        private void OnNotificationReadyToHandle(TeamsNotificationModelBase model)
        {
            _notificationService.AddNotification(
                NotificationType.Teams,
                token => ShowNotificationAsync(model, token));
        }

        private async Task ShowNotificationAsync(TeamsInvitesNotificationModel notification, CancellationToken token)
        {
            // The linked token lets either a controller stop or the service's token cancel the
            // view load, the lock wait and the showing.
            using var linkedTokenSource = CancellationTokenSource.CreateLinkedTokenSource(StopToken, token);

            var viewResult = await CreateInviteToTeamNotificationViewAsync(notification, linkedTokenSource.Token);
            // A load that did not complete skips this notification with nothing shown.
            if (!viewResult.IsCompleted)
                return;

            var notificationView = viewResult.Result;
            // Nested usings dispose in reverse order: the lock is released, the view leaves the
            // canvas, then the view is disposed.
            var viewDisposable = new DisposableSource(notificationView.Dispose);

            notificationView.SetDisplayTime(_teamsNotificationSettings.ShowInvitesDuration);

            using (viewDisposable)
            using (AddToCanvas(notificationView))
            using (await ViewContext.LockAsync(linkedTokenSource.Token))
            {
                // Returns after the view's hide animation, whether it ended by timeout or by
                // cancellation.
                await notificationView.ShowAsync(linkedTokenSource.Token);
                
                _overlayDisposable.DisposeIfNotNull();
            }
        }

        private async Task ShowNotificationAsync(TeamsNotificationModelBase notification, CancellationToken token)
        {
            using var linkedTokenSource = CancellationTokenSource.CreateLinkedTokenSource(StopToken, token);

            var viewResult = await CreateNotificationViewAsync(notification, linkedTokenSource.Token);
            if (!viewResult.IsCompleted)
                return;

            var notificationView = viewResult.Result;
            var viewDisposable = new DisposableSource(notificationView.Dispose);

            notificationView.SetDisplayTime(_teamsNotificationSettings.ShowDuration);

            // Stays null unless milestones are pending and the claim button is enabled; while it
            // is null, a ClaimRewards result opens no popup.
            TeamGameCycleMilestoneModel[] pendingMilestones = null;
            if (notification.IsCollectable)
            {
                // Called with StopToken only, so the service's token is checked separately on the
                // next line.
                var pendingPersonalResult =
                    await _teamsCommunicationService.GetMilestonesToCollectAsync(ViewContext, StopToken);
                // Stops before the view reaches the canvas if the request was cancelled or either
                // token fired meanwhile.
                if (pendingPersonalResult.IsCancelled || linkedTokenSource.Token.IsCancellationRequested)
                    return;

                // A failed request or an empty list leaves the view without the claim button
                // state.
                if (pendingPersonalResult.IsCompleted &&
                    !pendingPersonalResult.Result.IsNullOrEmpty())
                {
                    notificationView.SetWithClaimButtonState();
                    // With DisableClaimButton the claim state is still applied, but the button is
                    // hidden and neither a click handler nor the milestones are kept.
                    if (notification.NotificationShowingParameters.DisableClaimButton)
                    {
                        notificationView.SetClaimButtonVisibility(false);
                    }
                    else
                    {
                        pendingMilestones = pendingPersonalResult.Result;
                        // Attached before showing and removed right after ShowAsync returns, so a
                        // click can start the spinner only while this view is up.
                        notificationView.ClaimButtonClicked += OnClaimButtonClicked;
                    }
                }
            }

            using (viewDisposable)
            using (AddToCanvas(notificationView))
            using (await ViewContext.LockAsync(linkedTokenSource.Token))
            {
                var result = await notificationView.ShowAsync(linkedTokenSource.Token);
                notificationView.ClaimButtonClicked -= OnClaimButtonClicked;
                // Removes the spinner a claim click may have shown before the popup opens.
                _overlayDisposable.DisposeIfNotNull();

                // A stop or service cancel during showing skips the popup even when the result was
                // ClaimRewards.
                if (linkedTokenSource.Token.IsCancellationRequested)
                    return;

                if (result == TeamsNotificationResult.ClaimRewards && !pendingMilestones.IsNullOrEmpty())
                {
                    // The popup runs in a child context while this notification still holds the
                    // ViewContext lock and the view is still on the canvas.
                    using (var childContext = ViewContext.CreateChild())
                    {
                        await _collectMilestonesPopupCommand.ExecuteAsync(pendingMilestones, this, childContext);
                    }
                }
            }
        }

        /// <summary>
        /// Picks the loader by the model's runtime type; any other subclass gets a default
        /// OperationResult, and the caller shows a view only when IsCompleted is true.
        /// </summary>
        private Task<OperationResult<ITeamsNotificationView>> CreateNotificationViewAsync(
            TeamsNotificationModelBase model, CancellationToken token)
        {
            return model switch
            {
                TeamsNextMilestoneNotificationModel nextMilestone =>
                    CreateNextMilestoneNotificationViewAsync(nextMilestone, token),
                TeamsSharedGoalNotificationModel _ =>
                    CreateSharedGoalNotificationViewAsync(token),

                _ => Task.FromResult(new OperationResult<ITeamsNotificationView>())
            };
        }

        /// <summary>
        /// Rewraps the shared goal view as the common ITeamsNotificationView, or returns a default
        /// result when the load did not complete.
        /// </summary>
        private async Task<OperationResult<ITeamsNotificationView>> CreateSharedGoalNotificationViewAsync(
            CancellationToken token)
        {
            var viewResult = await _teamsNotificationsViewsFactory.CreateSharedGoalNotificationViewAsync(token);

            return viewResult.IsCompleted
                ? new OperationResult<ITeamsNotificationView>(viewResult.Result)
                : new OperationResult<ITeamsNotificationView>();
        }

        /// <summary>
        /// The count is set before the view is returned, so the label and singular or plural state
        /// are ready before showing.
        /// </summary>
        private async Task<OperationResult<ITeamsInviteToTeamNotificationView>> CreateInviteToTeamNotificationViewAsync(
            TeamsInvitesNotificationModel model, CancellationToken token)
        {
            var viewResult = await _teamsNotificationsViewsFactory.CreateInviteToTeamNotificationViewAsync(token);

            if (viewResult.IsCompleted)
            {
                var result = viewResult.Result;
                result.SetInvitesCount(model.InvitesCount);
                return new OperationResult<ITeamsInviteToTeamNotificationView>(result);
            }

            return new OperationResult<ITeamsInviteToTeamNotificationView>();
        }

        /// <summary>
        /// MilestoneId is passed as the level, so id 3 makes the view select state level3.
        /// </summary>
        private async Task<OperationResult<ITeamsNotificationView>> CreateNextMilestoneNotificationViewAsync(
            TeamsNextMilestoneNotificationModel model, CancellationToken token)
        {
            var viewResult = await _teamsNotificationsViewsFactory.CreateNextMilestoneNotificationViewAsync(token);

            if (viewResult.IsCompleted)
            {
                var result = viewResult.Result;
                result.SetMilestoneLevel(model.MilestoneId);
                return new OperationResult<ITeamsNotificationView>(result);
            }

            return new OperationResult<ITeamsNotificationView>();
        }

        /// <summary>
        /// The returned handle removes the view from the same canvas when disposed.
        /// </summary>
        private IDisposable AddToCanvas(IContentView view)
        {
            Canvas.AddChild(view);
            return new DisposableSource(() => Canvas.RemoveChild(view));
        }

        /// <summary>
        /// Turns off the Teams notification type in the service rather than changing any view.
        /// </summary>
        private void OnNotificationDisabled()
        {
            _notificationService.TurnOffNotifications(NotificationType.Teams);
        }

        /// <summary>
        /// Runs from the view's click event, which fires before the view starts hiding, so the
        /// spinner covers the hide animation.
        /// </summary>
        private void OnClaimButtonClicked()
        {
            _overlayDisposable =
                _overlayFactory.Show(
                    ViewContext,
                    OverlaySettings.SpinnerOverlay);
        }
    }
}
