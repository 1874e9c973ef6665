/*
 * Runs the friends-center map tutorial on the map and node-slots scenes, with the controller as
 * its own steps context. Steps get analytics and the invitations count repository as properties,
 * plus helpers that dispatch the tutorial-finished friends event, close the requests popup through
 * its back button, and reset the notification list to "default". OnInitialize builds the overlay,
 * OnStart attaches it and then runs the open command with this controller, OnStop detaches it and
 * OnDispose releases it. Finishing the tutorial removes the fade.
 */
using System;
using BB.Assets;
using BB.Controllers;
using BB.Features.Bsn.Invitations;
using BB.Features.Bsn.Nfc;
using BB.Features.SocialNetwork.Friends.Analytics;
using BB.Features.SocialNetwork.Friends.Events;
using BB.Features.Tutorial;
using BB.Features.Tutorial.Steps;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using BB.App.Tutorial.Common.Friends.Nfc.Views;

namespace BB.App.Tutorial.Common.Friends.Nfc
{
    public class NewFriendsCenterMapTutorialController : TutorialControllerBase<INewFriendsCenterMapTutorialStepsContext>, INewFriendsCenterMapTutorialStepsContext
    {
        private readonly INewFriendsCenterPathProvider _friendsCenterPathProvider;
        private readonly IUiFactory _uiFactory;
        private readonly IOpenNewFriendsCenterTutorialCommand _openNewFriendsCenterTutorialCommand;
        /// <summary>
        /// Used only by UpdateUserFriends.
        /// </summary>
        private readonly IBsnFriendsEventDispatcher _eventDispatcher;

        protected override SceneType[] SceneTypes { get; } = new SceneType[]
        {
            SceneType.Map,
            SceneType.NodeSlots,
        };

        public NewFriendsCenterMapTutorialController(
            IUiFactory uiFactory, 
            ITutorialFacade tutorialFacade,
            NavigationStack navigationStack,
            IShowTutorialPopupCommand showPopupCommand,
            ISceneHolder sceneHolder,
            NewFriendsCenterMapTutorialStepsFactory factory,
            INewFriendsCenterPathProvider friendsCenterPathProvider,
            IOpenNewFriendsCenterTutorialCommand openNewFriendsCenterTutorialCommand,
            IBingoSocialRelationsAnalytics analytics,
            IBsnFriendsEventDispatcher eventDispatcher,
            IInvitationsCountRepository invitationsCountRepository) 
            : base(uiFactory, tutorialFacade, navigationStack, showPopupCommand, sceneHolder, factory)
        {
            _uiFactory = uiFactory;
            _friendsCenterPathProvider = friendsCenterPathProvider;
            _openNewFriendsCenterTutorialCommand = openNewFriendsCenterTutorialCommand;
            // Analytics and the invitations repository are kept as public properties so steps
            // reach them through the context.
            Analytics = analytics;
            _eventDispatcher = eventDispatcher;
            InvitationsCountRepository = invitationsCountRepository;
            ResourcesBundleId = _friendsCenterPathProvider.TutorialBundlePath;
        }
        
        protected override INewFriendsCenterMapTutorialStepsContext Context => this;
        public override ContainerNode OverlayScene => OverlayView.Content;
        public IBingoSocialRelationsAnalytics Analytics { get; }
        public IInvitationsCountRepository InvitationsCountRepository { get; }
        public INewFriendsCenterMapTutorialOverlayView OverlayView { get; private set; }
        
        public void UpdateUserFriends()
        {
            // Friends are not refreshed here; the tutorial-finished event goes through the
            // dispatcher and listeners do the update.
            _eventDispatcher.DispatchTutorialFinishedEvent();
        }

        public void CloseRequestsPopup()
        {
            const string closeButtonId = "back_btn";
            var closeButton = Canvas.FindByIdAndVerify<AbstractButtonNode>(closeButtonId);
            // Closes the popup by a simulated click on its back button, so the popup runs its own
            // close handling; FindByIdAndVerify looks the button up on each call.
            closeButton.DoClick();
        }

        public void SetEmptyPopupContent()
        {
            const string nfcButtonsPanelId = "list_notification_states";
            var nfcContent = Canvas.FindByIdAndVerify<IControlComponentHolder>(nfcButtonsPanelId);
            // Switches to "default" unconditionally and keeps no record of the previous state,
            // unlike the existing-user controller.
            nfcContent.ToState("default");
        }
        
        protected override void OnInitialize()
        {
            base.OnInitialize();
            // Base initialization runs before the overlay view is created.
            OverlayView = _uiFactory.Create<INewFriendsCenterMapTutorialOverlayView>(_friendsCenterPathProvider.GetNewFriendsCenterTutorialOverlayPath());
        }

        protected override async void OnStart()
        {
            // The overlay is placed on the canvas before base.OnStart runs.
            Canvas.AddChild(OverlayView);
            base.OnStart();
            // OnStart returns to its caller at this await while the command drives the tutorial
            // with this controller.
            await _openNewFriendsCenterTutorialCommand.ExecuteAsync(this, ViewContext);
        }

        protected override void OnStop()
        {
            Canvas.RemoveChild(OverlayView);
            base.OnStop();
        }

        protected override void OnDispose()
        {
            OverlayView.Dispose();
            // Nulled after disposal, so OverlayScene cannot be read afterwards.
            OverlayView = null;
            base.OnDispose();
        }
        
        protected override bool IsTutorialAvailable()
        {
            // No settings check: this tutorial is always reported available.
            return true;
        }

        protected override void OnTutorialFinished()
        {
            base.OnTutorialFinished();
            // Removes the whole fade after base finishing, not just one exclusion.
            RemoveFade();
        }
    }
}
