/*
 * Runs the bingo room tutorial, acting as its own step context so that steps reach the overlay
 * scene, the view context and the stop token through this controller. Nothing loads at start: when
 * a RoomBasisWasActivated event arrives, a spinner overlay covers the load of the cards overlay,
 * and the loaded view is attached under the purchase bundles view. If loading succeeds and the
 * controller is still alive, the tutorial runs; otherwise it completes as canceled.
 * IsTutorialLoaded links the phases: OnStart clears it, the load sets it, and OnStop detaches and
 * disposes the overlay only when it is set.
 */
using BB.Assets;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.RoomBasis.PreGameRack.Common;
using BB.Bingo.RoomModules.Tutorial.Steps;
using BB.Features.Tutorial;
using BB.Features.Tutorial.Communication;
using BB.Features.Tutorial.Steps;
using BB.Features.Utils;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using Monosyne.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.Tutorial.Common
{
    internal class TutorialModuleStepsController : TutorialControllerBase<IBingoRoomTutorialStepContext>, IBingoRoomTutorialStepContext
    {
        private readonly ITutorialViewsFactory _viewFactory;
        private readonly IBingoRoomLayoutView _bingoRoomLayoutView;
        private readonly BB.Controllers.IOverlayFactory _overlayFactory;
        /// <summary>
        /// Assigned only by LoadTutorialAsync, and it stays unset until the room basis is
        /// activated.
        /// </summary>
        private IContentView _overlayScene;

        public TutorialModuleStepsController(
            IUiFactory uiFactory,
            ITutorialApi tutorialApi,
            IBingoRoomLayoutView bingoRoomLayoutView,
            ITutorialStepsRepository stepsRepository,
            NavigationStack navigationStack,
            IShowTutorialPopupCommand showPopupCommand,
            ISceneHolder sceneHolder,
            BingoRoomTutorialStepsFactory factory,
            ITutorialViewsFactory viewFactory,
            TutorialEventAggregator eventAggregator,
            ITutorialPathResolver pathResolver,
            BB.Controllers.IOverlayFactory overlayFactory)
                : base(uiFactory, tutorialApi, stepsRepository, navigationStack, showPopupCommand, sceneHolder, factory)
        {
            _viewFactory = viewFactory;
            _bingoRoomLayoutView = bingoRoomLayoutView;
            _overlayFactory = overlayFactory;
            EventAggregator = eventAggregator;
            ResourcesBundleId = pathResolver.RoomTutorialBundleId;
        }

        /// <summary>
        /// Steps receive this controller as their context, so the properties below are what they
        /// see.
        /// </summary>
        protected override IBingoRoomTutorialStepContext Context => this;
        protected override SceneType[] SceneTypes => _sceneTypes;
        public override ContainerNode OverlayScene => _overlayScene.Content;
        /// <summary>
        /// The controller's stop token is the steps' signal that the tutorial is over.
        /// </summary>
        public CancellationToken CompleteTutorialToken => StopToken;
        public IViewContext TutorialViewContext => ViewContext;
        public TutorialEventAggregator EventAggregator { get; }
        /// <summary>
        /// Limits this controller to the Room scene type.
        /// </summary>
        private readonly SceneType[] _sceneTypes = new[] {SceneType.Room};

        protected override void OnStart()
        {
            // Cleared on each start so that a stop before loading finishes does not try to remove
            // an overlay that was never attached.
            IsTutorialLoaded = false;
            base.OnStart();
        }

        protected override void OnStop()
        {
            if (IsTutorialLoaded)
            {
                UnloadTutorilal();
            }

            base.OnStop();
        }

        protected override bool HandleEvent(IEvent e)
        {
            if (e is RoomBasisWasActivated)
            {
                // Runs without being awaited; returning true marks the event as handled here, so
                // the base class does not see it.
                OnRoomBasisActivated();
                return true;
            }

            return base.HandleEvent(e);
        }

        protected override bool IsTutorialAvailable()
        {
            return true;
        }

        private async void OnRoomBasisActivated()
        {
            // The spinner stays up only while loading, because the overlay handle is disposed when
            // the using block ends, whether loading succeeds or not.
            using (_overlayFactory.Show(ViewContext, BB.Controllers.OverlaySettings.SpinnerOverlay))
            {
                IsTutorialLoaded = await LoadTutorialAsync();
            }

            // The controller may have stopped while loading was awaited, so it is checked again
            // before the steps run.
            if (IsTutorialLoaded && IsControllerAlive)
            {
                await RunTutorialAsync();
            }
            else
            {
                Complete(TutorialResult.Canceled);
            }
        }

        private async Task<bool> LoadTutorialAsync()
        {
            var cardsOverlayPopupResult = await _viewFactory.CreateCardsOverlayAsync(StopToken);

            // A cancelled creation means nothing was built, so there is nothing to dispose.
            if (cardsOverlayPopupResult.IsCancelled)
                return false;

            _overlayScene = cardsOverlayPopupResult.Result;

            // The controller died during the await, so no OnStop will unload this view and it must
            // be disposed here.
            if (IsControllerDead)
            {
                _overlayScene.Dispose();
                return false;
            }

            _bingoRoomLayoutView.GetPurchaseBundlesView().AddChild(_overlayScene);

            return true;
        }

        private void UnloadTutorilal()
        {
            // Detaches the overlay and disposes it in a single call.
            _bingoRoomLayoutView.GetPurchaseBundlesView().RemoveChild(_overlayScene, ComponentRemoveMode.Dispose);
            IsTutorialLoaded = false;
        }
    }
}
