/*
 * Runs a map tutorial about friends in which the controller is also the context its steps receive,
 * so steps reach the shared scene, overlay, config, analytics and friends-center actions through
 * it. The constructor takes the resource bundle from the path provider. OnInitialize creates the
 * overlay, OnStart attaches it to the canvas and configures it, OnStop detaches it and OnDispose
 * releases it. OpenFriendCenter must run before CloseFriendCenterAsync, because the close method
 * clicks the side panel's back button and returns the task the open call stored.
 */
using System.Threading.Tasks;
using BB.App.Panels.Side.Friends;
using BB.App.Panels.Side.Friends.FriendsCenter;
using BB.App.Panels.Side.Friends.Models;
using BB.App.Tutorial.Common.Friends.Bsn.Models;
using BB.Assets;
using BB.Controllers;
using BB.Features.Events;
using BB.Features.GiftCenter;
using BB.Features.SocialNetwork.Friends.Analytics;
using BB.Features.SocialNetwork.Friends.Communication;
using BB.Features.Tutorial;
using BB.Features.Tutorial.Steps;
using BB.Features.Utils;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using ContainerNode = Monosyne.Scene.V3.ContainerNode;

namespace BB.App.Tutorial.Common.Friends.Bsn
{
    using BB.App.Tutorial.Common.Friends.Communication;
    using BB.App.Tutorial.Common.Friends.Bsn.Views;
    
    internal class MapFriendsTutorialController : TutorialControllerBase<IMapFriendsTutorialStepsContext>, IMapFriendsTutorialStepsContext
    {
        private readonly IFriendsCenterPathProvider _friendsCenterPathProvider;
        private readonly IOpenTutorialFriendsCenterCommand _openFriendsCenterCommand;
        private readonly ViewContextFactory _viewContextFactory;

        /// <summary>
        /// Scene types this tutorial reports through SceneTypes: Basic and Advanced.
        /// </summary>
        private readonly SceneType[] _sceneTypes = { SceneType.Basic, SceneType.Advanced };
        private readonly IUiFactory _uiFactory;

        /// <summary>
        /// Set by OpenFriendCenter and completes when the friends center closes; it stays null
        /// until the first open.
        /// </summary>
        private Task _friendCenterClosedTask;
        
        public MapFriendsTutorialController(
            IUiFactory uiFactory,
            ITutorialFacade tutorialFacade,
            IMapTutorialWorkflowManager workflowManager,
            NavigationStack navigationStack,
            IShowTutorialPopupCommand showPopupCommand,
            ISceneHolder sceneHolder,
            MapFriendsTutorialStepsFactory factory,
            IFriendsCenterPathProvider friendsCenterPathProvider,
            IOpenTutorialFriendsCenterCommand openFriendsCenterCommand,
            ViewContextFactory viewContextFactory,
            IBingoSocialRelationsAnalytics analytics)
            : base(uiFactory, tutorialFacade, navigationStack, showPopupCommand, sceneHolder, factory)
        {
            _friendsCenterPathProvider = friendsCenterPathProvider;
            _openFriendsCenterCommand = openFriendsCenterCommand;
            _viewContextFactory = viewContextFactory;
            WorkflowManager = workflowManager;
            _uiFactory = uiFactory;

            ResourcesBundleId = _friendsCenterPathProvider.TutorialBundlePath;
            Config = new MapFriendsTutorialConfig();
            Analytics = analytics;
        }

        /// <summary>
        /// The canvas parent, or null when that parent is not a ContainerNode; the friends-center
        /// methods look for the side panel under this node's own parent.
        /// </summary>
        public ContainerNode SharedScene => Canvas.Parent as ContainerNode;

        public IMapTutorialWorkflowManager WorkflowManager { get; }
        public IMapFriendsTutorialOverlay OverlayView { get; private set; }
        public MapFriendsTutorialConfig Config { get; }
        public IBingoSocialRelationsAnalytics Analytics { get; }

        /// <summary>
        /// Valid only after OnInitialize has created the overlay.
        /// </summary>
        public override ContainerNode OverlayScene => OverlayView.Content;

        /// <summary>
        /// Steps get the controller itself as their context.
        /// </summary>
        protected override IMapFriendsTutorialStepsContext Context => this;
        protected override SceneType[] SceneTypes => _sceneTypes;

        protected override bool IsTutorialAvailable()
        {
            return true;
        }

        /// <summary>
        /// The using keeps the side-panel view context alive until the awaited friends center
        /// closes, and disposes it only after that.
        /// </summary>
        public async void OpenFriendCenter()
        {
            var sidePanelShared = SharedScene.Parent.FindById<ContainerNode>("side_panel_canvas");
            using var contextFactory = _viewContextFactory(sidePanelShared, "Side Panel Context");
            _friendCenterClosedTask = _openFriendsCenterCommand.ExecuteAsync(this, contextFactory);
            await _friendCenterClosedTask;
        }

        public Task CloseFriendCenterAsync()
        {
            // The cast throws if the node found under "side_panel_canvas" with id "back_btn" is
            // not a button.
            var backButton = (AbstractButtonNode)TutorialUtils.FindInCanvas(SharedScene.Parent as ContainerNode, "side_panel_canvas", "back_btn");
            backButton.DoClick();
            
            // The back click closes the center, so this task completes once the open call's
            // command finishes.
            return _friendCenterClosedTask;
        }

        public void OpenGiftCenter()
        {
            // Sent upward through the node tree with Inbox parameters for an ancestor to handle.
            DispatchBubblingEvent(new OpenGiftCenterEvent(GiftCenterOpeningParameters.Inbox));
        }
        
        protected override void OnInitialize()
        {
            base.OnInitialize();

            // Created at initialization so it already exists when OnStart adds it to the canvas.
            OverlayView = _uiFactory.Create<IMapFriendsTutorialOverlay>(_friendsCenterPathProvider.GetTutorialOverlayPath(), true);
        }

        protected override void OnStart()
        {
            base.OnStart();
            Canvas.AddChild(OverlayView);

            OverlayView.Setup(Config);
        }

        protected override void OnStop()
        {
            // Removed before the base stop, reversing the order used in OnStart.
            Canvas.RemoveChild(OverlayView);
            base.OnStop();
        }

        protected override void OnDispose()
        {
            OverlayView.Dispose();
            base.OnDispose();
        }

        protected override void OnTutorialFinished()
        {
            base.OnTutorialFinished();
            
            // The fade is removed only after the base class has handled the finish.
            RemoveFade();
        }
    }
}
