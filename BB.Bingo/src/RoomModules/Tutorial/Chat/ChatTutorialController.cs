/*
 * Runs the chat tutorial steps on the bingo scene, acting as its own step context so the steps
 * reach the tutorial view, overlay node and analytics passed in Parameters. On start, the fade
 * covers the scene except for the listed nodes, and the fade is removed when the tutorial
 * finishes. The tutorial cancels itself when a user round starts, and stopping always resets the
 * view's hand animation.
 */
using System;
using BB.Assets;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.RoomModules.Tutorial.Chat.Steps;
using BB.Bingo.RoomModules.Tutorial.Chat.Views;
using BB.Bingo.RoomModules.Tutorial.Common;
using BB.Controllers;
using BB.Features.Communication;
using BB.Features.SocialNetwork.Friends.Analytics;
using BB.Features.Tutorial;
using BB.Features.Tutorial.Steps;
using BB.Features.Utils;
using BB.MonosyneExt.Scene.Renderers;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.Tutorial.Chat
{
    internal class ChatTutorialController : TutorialControllerBase<IChatTutorialContext>, IChatTutorialContext
    {
        private readonly Parameters _parameters;
        private readonly BingoEventAggregator _bingoEventAggregator;
        private readonly SceneType[] _sceneTypes = { SceneType.BingoSceneID };

        public ChatTutorialController(Parameters parameters, 
            IUiFactory uiFactory,
            ITutorialFacade tutorialFacade,
            NavigationStack navigationStack,
            IShowTutorialPopupCommand showPopupCommand,
            ISceneHolder sceneHolder,
            ChatTutorialStepsFactory factory,
            ITutorialPathResolver tutorialPathResolver,
            BingoEventAggregator bingoEventAggregator,
            IBingoSocialRelationsAnalytics analytics) 
            : base(uiFactory, tutorialFacade, navigationStack, showPopupCommand, sceneHolder, factory)
        {
            _parameters = parameters;
            _bingoEventAggregator = bingoEventAggregator;
            Analytics = analytics;

            ResourcesBundleId = tutorialPathResolver.ChatTutorialBundleId;
        }

        /// <summary>
        /// Returning this means the steps' IChatTutorialContext members, such as TutorialView,
        /// Analytics and OverlayScene, are the properties defined here.
        /// </summary>
        protected override IChatTutorialContext Context => this;

        protected override SceneType[] SceneTypes => _sceneTypes;

        public override ContainerNode OverlayScene => _parameters.Overlay;

        public IBingoSocialRelationsAnalytics Analytics { get; }

        public IChatTutorialView TutorialView => _parameters.TutorialView;

        protected override void OnStart()
        {
            _bingoEventAggregator.Room.UserRoundStarting.Subscribe(OnUserRoundStarting);
            base.OnStart();
        }

        protected override void OnStop()
        {
            _bingoEventAggregator.Room.UserRoundStarting.Unsubscribe(OnUserRoundStarting);
            // Puts the "selected_name" control into its "none" state, undoing the "show" state set
            // by the hand animation; it runs on every stop, including cancellation.
            TutorialView.ResetViewAnimation();
            base.OnStop();
        }

        protected override bool IsTutorialAvailable()
        {
            // Always true; the panel controller alone decides when the tutorial is offered.
            return true;
        }

        protected override void OnTutorialFinished()
        {
            base.OnTutorialFinished();

            RemoveFade();
        }

        protected override void OnTutorialStarted()
        {
            // Exclusions are added before base.OnTutorialStarted runs, one RegularExclusion per
            // node in the order given.
            TutorialFadeHolder fade = Context.GetOrCreateFade();

            foreach (var node in _parameters.NodesToExclude)
            {
                fade.AddExclusions(new RegularExclusion(node));
            }

            base.OnTutorialStarted();
        }

        /// <summary>
        /// Holds the exclusion list by reference as passed in by ChatPanelTutorialController.
        /// </summary>
        public sealed class Parameters
        {
            public readonly System.Collections.Generic.List<ContainerNode> NodesToExclude;
            public readonly ContainerNode Overlay;
            public readonly IChatTutorialView TutorialView;

            public Parameters(System.Collections.Generic.List<ContainerNode> nodesToExclude, ContainerNode overlay, IChatTutorialView tutorialView)
            {
                NodesToExclude = nodesToExclude;
                Overlay = overlay;
                TutorialView = tutorialView;
            }
        }

        private void OnUserRoundStarting()
        {
            // Cancelling gives the awaiting panel controller a result that is not completed, so no
            // completion event is sent.
            Cancel();
        }
    }
}
