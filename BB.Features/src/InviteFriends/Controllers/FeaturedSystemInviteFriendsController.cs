/*
 * Runs the featured-system invite-friends popup: it loads the popup view, lets the player pick
 * friends, sends the invites and closes. LoadViewAsync creates the popup and subscribes to
 * InviteClicked, and OnDecorated pulls the bound friends list into _friends. The click handler
 * reads that list, so decoration has to happen before a click is handled. Sending goes through an
 * execution strategy built once in the constructor, and its error handlers close the popup.
 * ShowViewAsync records an impression event tagged with the feature id before the base class shows
 * the view.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Execution;
using BB.Features.Analytics.GameInstrumentation;
using BB.Features.Communication.Gifts.Dto;
using BB.Features.FeaturedSystem;
using BB.Features.FeaturedSystem.Controller;
using BB.Features.FeaturedSystem.Features.Content;
using BB.Features.FeaturedSystem.Features.Content.Binding;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.GiftCenter;
using BB.Features.GiftCenter.Models;
using BB.Features.InGameNotifications;
using BB.Features.InviteFriends.Views;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.ScreenTracking;
using BB.SocialNetwork;
using Core;
using Core.Utils;
using XLog;
using OverlaySettings = BB.Controllers.OverlaySettings;

namespace BB.Features.InviteFriends.Controllers
{
    public class FeaturedSystemInviteFriendsController : GenericFeatureController
    {
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(FeaturedSystemInviteFriendsController));
        
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IOverlayFactory _overlayFactory;
        /// <summary>
        /// Built once and reused for every invite click. Its handlers close the popup on social and
        /// app errors.
        /// </summary>
        private readonly IExecutionStrategy<SendMessageResponse> _inviteFriendsExecutionStrategy;
        private readonly ISendFriendRequestFacade _friendRequestFacade;
        private readonly IInGameNotificationsFacade _inGameNotificationsFacade;
        private readonly IGameInstrumentationFacade _gameInstrumentationFacade;
        
        /// <summary>
        /// Set only by OnDecorated from the binding context. Entries are filtered by IsSelected
        /// when invites are sent.
        /// </summary>
        private System.Collections.Generic.List<FriendViewModel> _friends;

        public FeaturedSystemInviteFriendsController(FeatureControllerParameters parameters,
            IComponentsBinder binder,
            IFeaturedViewProvider viewProvider,
            ICreateResourceCommand createResourceCommand,
            IOverlayFactory overlayFactory,
            ISendFriendRequestFacade friendRequestFacade,
            IShowPopupCommand showPopupCommand,
            IInGameNotificationsFacade inGameNotificationsFacade,
            IGameInstrumentationFacade gameInstrumentationFacade,
            IFeatureWorkflowProcessor featureWorkflowProcessor, 
            IScreenTracker screenTracker, 
            IActionsBinder actionsBinder, 
            Func<FeatureErrorContext, IFeatureBindingErrorHandler> bindingErrorHandlerFactory) : base(parameters, binder, viewProvider, showPopupCommand, featureWorkflowProcessor, screenTracker, actionsBinder, bindingErrorHandlerFactory)
        {
            _createResourceCommand = createResourceCommand;
            _overlayFactory = overlayFactory;
            _friendRequestFacade = friendRequestFacade;
            _inGameNotificationsFacade = inGameNotificationsFacade;
            _gameInstrumentationFacade = gameInstrumentationFacade;
            
            // SocialNetworkException gets its own handler ahead of AppException. Error types it
            // does not single out fall through to the same AppException handler.
            _inviteFriendsExecutionStrategy = new ExecutionStrategyBuilder()
                .OnException<SocialNetworkException>(HandleInviteFriendSocialErrorAsync)
                .Return()
                .OnException<AppException>(HandleInviteFriendErrorAsync)
                .Return()
                .Build<SendMessageResponse>();
        }

        protected override Task ShowViewAsync()
        {
            // The event carries the featured-system id as fsId:<id>, for example fsId:42 for
            // feature 42.
            _gameInstrumentationFacade.SendCustomEvent("blitz_friend_invite_impression", $"fsId:{Feature.Id}");
            return base.ShowViewAsync();
        }

        protected override async Task<OperationResult<IContentView>> LoadViewAsync(CancellationToken token)
        {
            var createOperation =
                await _createResourceCommand.ExecuteAsync<IFeaturedSystemInviteFriendsPopup>(Resources.Remote.Models.DownloadSettings.Default,
                    token);

            // On a failed or cancelled creation, an empty result is returned and no click handler
            // is attached.
            if (createOperation.IsCompleted)
            {
                var popup = createOperation.Result;
                
                popup.InviteClicked += PopupOnInviteClicked;

                return new OperationResult<IContentView>(popup);
            }

            return new OperationResult<IContentView>();
        }

        protected override void OnDecorated(IComponentsBindingContext bindingContext)
        {
            _friends = bindingContext.GetData<System.Collections.Generic.List<FriendViewModel>>("friends");
        }

        private async void PopupOnInviteClicked()
        {
            // ToArray snapshots the selection, so later toggles don't change who is invited or the
            // count shown in the notification.
            var selectedFriends = _friends
                .Where(x => x.IsSelected)
                .ToArray();
            
            // With nothing selected there is nothing to send, so the popup just closes.
            if (selectedFriends.Length == 0)
            {
                ClosePopup();
                
                return;
            }
            
            // The invisible overlay stays up across the await and is removed when the using block
            // ends, whatever the outcome.
            using (_overlayFactory.Show(ViewContext, OverlaySettings.InvisibleOverlay))
            {
                var sendMessageOperation = await 
                    _inviteFriendsExecutionStrategy.ExecuteAsync(() => 
                        _friendRequestFacade.InviteFriendsAsync(selectedFriends, MessageType.Invite), StopToken);

                // The controller may have stopped while the request ran, so the result is only
                // acted on while it is still alive and the operation completed.
                if (IsControllerAlive && sendMessageOperation.IsCompleted)
                {
                    var response = sendMessageOperation.Result;

                    // The notification needs at least one command and every command OK. With three
                    // commands and one failure, nothing is shown, but the popup still closes.
                    if (response.commands.Length > 0 && response.commands.All(c => c.IsOk))
                    {
                        // The count is the number of selected friends, not the number of commands.
                        _inGameNotificationsFacade.ShowInviteFriendNotification(selectedFriends.Length);
                    }

                    ClosePopup();
                }
            }
        }

        private Task HandleInviteFriendSocialErrorAsync(SocialNetworkException ex)
        {
            // These three error types close the popup without logging. Any other type is logged
            // and closed through the generic handler.
            switch (ex.ErrorType)
            {
                case SocialErrorType.AppRequestNotSent:
                case SocialErrorType.NoFriends:
                case SocialErrorType.SessionLost:
                    ClosePopup();

                    return TaskUtils.CompletedTask;
                default:
                    return HandleInviteFriendErrorAsync(ex);
            }
        }

        /// <summary>
        /// Used directly for AppException and as the fallback for other social error types. It
        /// logs, closes the popup and returns an already completed task.
        /// </summary>
        private Task HandleInviteFriendErrorAsync(AppException ex)
        {
            Log.Error("Can not send invite to friends", ex);
            ClosePopup();

            return TaskUtils.CompletedTask;
        }
    }
}
