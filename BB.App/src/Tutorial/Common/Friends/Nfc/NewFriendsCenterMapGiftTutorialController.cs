/*
 * Runs the gift-center map tutorial on the map and node-slots scenes. Before any step runs,
 * SetupTutorialAsync waits for the gift-center button supplied through Parameters and stores it,
 * then hands over to the base setup. Availability needs both the NFC map tutorial setting and that
 * button. The overlay view is created on initialize, attached to the canvas from start to stop,
 * and disposed with the controller; the steps context and OpenGiftCenter come from the shared base
 * class.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo;
using BB.Controllers;
using BB.Features.Bsn;
using BB.Features.SocialNetwork.Friends.Analytics;
using BB.Features.Tutorial;
using BB.Features.Tutorial.Steps;
using BB.Features.Utils;
using BB.App.Tutorial.Common.Friends.Nfc.Views;
using Core;

namespace BB.App.Tutorial.Common.Friends.Nfc
{
    public class NewFriendsCenterMapGiftTutorialController : NewFriendsCenterMapGiftTutorialControllerBase
    {
        private readonly IUiFactory _uiFactory;
        private readonly IBingoSocialNetworkSettings _bingoSocialNetworkSettings;
        private readonly INewFriendsCenterMapGiftTutorialPathProvider _tutorialPathProvider;
        private readonly Parameters _parameters;
        
        private INewFriendsCenterMapGiftTutorialOverlayView _overlay;
        /// <summary>
        /// Scene types are held in one array and returned by SceneTypes on every read.
        /// </summary>
        private readonly SceneType[] _sceneTypes = new[]
        {
            SceneType.Map,
            SceneType.NodeSlots
        };

        public NewFriendsCenterMapGiftTutorialController(IUiFactory uiFactory, ITutorialFacade tutorialFacade,
            NavigationStack navigationStack, IShowTutorialPopupCommand showPopupCommand, ISceneHolder sceneHolder,
            NewFriendsCenterMapGiftTutorialStepsFactory factory, IBingoSocialNetworkSettings bingoSocialNetworkSettings,
            INewFriendsCenterMapGiftTutorialPathProvider tutorialPathProvider, IBingoSocialRelationsAnalytics bingoSocialRelationsAnalytics, Parameters parameters)
            : base(uiFactory, tutorialFacade, navigationStack, showPopupCommand, sceneHolder, factory, bingoSocialRelationsAnalytics)
        {
            _uiFactory = uiFactory;
            _bingoSocialNetworkSettings = bingoSocialNetworkSettings;
            _tutorialPathProvider = tutorialPathProvider;
            _parameters = parameters;
            // The resource bundle comes from the gift tutorial's own path provider, not the
            // friends-center one.
            ResourcesBundleId = tutorialPathProvider.ResourceBundleId;
        }

        protected override INewFriendsCenterMapGiftTutorialStepsContext Context => this;
        
        protected override SceneType[] SceneTypes => _sceneTypes;
        public override Monosyne.Scene.V3.ContainerNode OverlayScene => _overlay.Content;
        /// <summary>
        /// Null until SetupTutorialAsync assigns it from the parameters task.
        /// </summary>
        public override Monosyne.Scene.V3.Widgets.AbstractButtonNode GiftCenterButton { get; protected set; }

        protected override void OnInitialize()
        {
            // Here the overlay is built before base.OnInitialize runs, the opposite order to the
            // other friends-center controllers.
            _overlay = _uiFactory.Create<INewFriendsCenterMapGiftTutorialOverlayView>(_tutorialPathProvider.GetOverlayPath());
            base.OnInitialize();
        }

        protected override void OnStart()
        {
            Canvas.AddChild(_overlay);
            base.OnStart();
        }

        protected override void OnStop()
        {
            Canvas.RemoveChild(_overlay);
            base.OnStop();
        }

        protected override void OnDispose()
        {
            _overlay.Dispose();
            base.OnDispose();
        }
        
        protected override bool IsTutorialAvailable()
        {
            // False when the settings flag is off or when no button was set, for example if the
            // parameters task yielded null.
            return _bingoSocialNetworkSettings.IsNfcMapTutorialAvailable && GiftCenterButton != null;
        }
        
        protected override async Task<IOperationResult> SetupTutorialAsync()
        {
            // Waits for the task given by whoever built Parameters; if that task faults, the
            // exception surfaces from this await.
            GiftCenterButton = await _parameters.GetGiftCenterButtonTask;
            // The controller may have been torn down during the wait; returning Cancelled skips
            // base setup on a dead controller.
            if (IsControllerDead)
                return OperationResult.Cancelled;
                
            return await base.SetupTutorialAsync();
        }
    }
}
