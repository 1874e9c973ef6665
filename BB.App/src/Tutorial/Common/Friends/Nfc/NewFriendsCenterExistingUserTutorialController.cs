/*
 * Runs the friends-center tutorial for existing users on the map and node-slots scenes, with the
 * controller acting as its own steps context. The constructor takes the resource bundle from the
 * path provider, OnInitialize builds the overlay view, OnStart adds it to the canvas and then runs
 * the open-tutorial command with this controller, and OnStop removes it. Steps can hide the
 * notification list's "no_friends" state and later restore it, and can place an invisible fade
 * that excludes one node. A closed get-friends event finishes and cancels the tutorial.
 */
using System;
using BB.Assets;
using BB.Controllers;
using BB.Features.Bsn.Nfc;
using BB.Features.SocialNetwork.Friends.Events;
using BB.Features.Tutorial;
using BB.Features.Tutorial.Steps;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.MonosyneExt.Scene.Renderers;
using BB.MonosyneExt.Utils;
using Core.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using BB.App.Tutorial.Common.Friends.Nfc.Views;

namespace BB.App.Tutorial.Common.Friends.Nfc
{
    public class NewFriendsCenterExistingUserTutorialController
        : TutorialControllerBase<INewFriendsCenterExistingUserTutorialStepsContext>,
            INewFriendsCenterExistingUserTutorialStepsContext
    {
        /// <summary>
        /// Zero fade amount, so the fade layer placed around an excluded node in
        /// CreateFadeWithExclusions does not darken the scene.
        /// </summary>
        private const int InvisibleFadeAmount = 0;
        private const string NfcNoFriendState = "no_friends";
        
        private readonly INewFriendsCenterPathProvider _friendsCenterPathProvider;
        private readonly IUiFactory _uiFactory;
        /// <summary>
        /// Handle returned by AddExclusions, kept so OnTutorialFinished can remove the exclusion;
        /// it stays null until CreateFadeWithExclusions runs, hence DisposeIfNotNull there.
        /// </summary>
        private IDisposable _fadeExclusion;
        private readonly IOpenTutorialForExistingUserCommand _openTutorialNfcCommand;
        /// <summary>
        /// Notification list panel found by HideFriendCenterContext; ShowFriendCenterContext reads
        /// it, so Hide must run before Show.
        /// </summary>
        private IControlComponentHolder _nfcContent;
        /// <summary>
        /// Set only when Hide moved the panel out of "no_friends"; it is never cleared, so every
        /// later Show call restores that state again.
        /// </summary>
        private bool _nfcContentBackToState;

        protected override SceneType[] SceneTypes { get; } = new SceneType[]
        {
            SceneType.Map,
            SceneType.NodeSlots,
        };

        public NewFriendsCenterExistingUserTutorialController(IUiFactory uiFactory, ITutorialFacade tutorialFacade,
            NavigationStack navigationStack, IShowTutorialPopupCommand showPopupCommand, ISceneHolder sceneHolder,
            NewFriendsCenterExistingUserTutorialStepFactory factory, INewFriendsCenterPathProvider friendsCenterPathProvider,
            IOpenTutorialForExistingUserCommand openTutorialNfcCommand) 
            : base(uiFactory, tutorialFacade, navigationStack, showPopupCommand, sceneHolder, factory)
        {
            _uiFactory = uiFactory;
            _friendsCenterPathProvider = friendsCenterPathProvider;
            _openTutorialNfcCommand = openTutorialNfcCommand;
            ResourcesBundleId = _friendsCenterPathProvider.TutorialBundlePath;
        }
        
        /// <summary>
        /// The controller is its own steps context, so steps call the public members below on this
        /// same instance.
        /// </summary>
        protected override INewFriendsCenterExistingUserTutorialStepsContext Context => this;
        /// <summary>
        /// Reads Overlay, which is null before OnInitialize and after OnDispose.
        /// </summary>
        public override ContainerNode OverlayScene => Overlay.Content;
        public INewFriendsCenterMapTutorialOverlayView Overlay { get; private set; }
        
        public void CreateFadeWithExclusions(AbstractNode node)
        {
            var fade = GetOrCreateFade();
            // Takes the canvas's current highest child draw order, so the fade sits over the
            // content present at this moment.
            fade.SetDrawOrder(Canvas.GetMaxDrawOrderOfChild());
            fade.SetFadeAmount(InvisibleFadeAmount);
            // False is the same flag that MapTutorialUtils.Highlight passes as isClickable, so the
            // node is kept out of the fade without being made clickable.
            _fadeExclusion = fade.AddExclusions(new WidgetsFromRegularExclusion(node, false));
        }

        public void ShowFriendCenterContext()
        {
            // Without a prior "no_friends" hit in Hide, the panel is left as it is.
            if (_nfcContentBackToState)
            {
                _nfcContent.ToState(NfcNoFriendState);
            }
        }

        public void HideFriendCenterContext()
        {
            const string nfcButtonsPanelId = "list_notification_states";
            // The panel is looked up again on each call and the reference replaces the stored one.
            _nfcContent = Canvas.FindByIdAndVerify<IControlComponentHolder>(nfcButtonsPanelId);
            // Example: panel in "no_friends" sets the flag and switches to "default"; a later Show
            // switches it back to "no_friends".
            if (_nfcContent.InState(NfcNoFriendState))
            {
                _nfcContentBackToState = true;
                _nfcContent.ToState("default");
            }
        }
        
        protected override bool IsTutorialAvailable()
        {
            // No settings or scene check: this tutorial is always reported available.
            return true;
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            Overlay = _uiFactory.Create<INewFriendsCenterMapTutorialOverlayView>(_friendsCenterPathProvider.GetNewFriendsCenterTutorialOverlayPath());
        }

        protected override async void OnStart()
        {
            // The overlay is placed on the canvas before base.OnStart runs.
            Canvas.AddChild(Overlay);
            base.OnStart();
            // OnStart returns to its caller at this await; the command then drives the tutorial
            // with this controller and the current view context.
            await _openTutorialNfcCommand.ExecuteAsync(this, ViewContext);
        }

        protected override void OnStop()
        {
            Canvas.RemoveChild(Overlay);
            base.OnStop();
        }

        protected override void OnTutorialFinished()
        {
            base.OnTutorialFinished();
            // Removes the fade exclusion if CreateFadeWithExclusions created one.
            _fadeExclusion.DisposeIfNotNull();
        }

        protected override bool HandleEvent(IEvent e)
        {
            // Closing the get-friends operation ends the tutorial early: finish handling
            // (including exclusion disposal) runs before Cancel, and returning true keeps the
            // event from the base handler.
            if (e is GetFriendsV2OperationClosedEvent)
            {
                OnTutorialFinished();
                Cancel();
                return true;
            }

            return base.HandleEvent(e);
        }

        protected override void OnDispose()
        {
            // Overlay is disposed and nulled before base teardown, so OverlayScene cannot be read
            // afterwards.
            Overlay.Dispose();
            Overlay = null;
            base.OnDispose();
        }
    }
}
