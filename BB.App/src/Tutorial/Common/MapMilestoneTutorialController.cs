/*
 * Runs the map milestone tutorial on the Bingo scene, drawing its steps over an
 * IBingoMapOverlayView. The overlay follows the controller lifecycle: it is created in
 * OnInitialize, attached to Canvas in OnStart, detached in OnStop and disposed in OnDispose, each
 * time before the matching base call. While a tutorial runs, a fade is shown between the started
 * and finished callbacks. Whether it is offered depends only on the milestone facade's two step
 * flags.
 */
using BB.App.Tutorial.BingoMap.Regular.Views;
using BB.App.Tutorial.Common.Steps;
using BB.Assets;
using BB.Controllers;
using BB.Features.MapMilestones.Tutorials;
using BB.Features.Tutorial;
using BB.Features.Tutorial.Communication;
using BB.Features.Tutorial.Steps;
using BB.Features.Utils;

namespace BB.App.Tutorial.Common
{
    public class MapMilestoneTutorialController : MapTutorialControllerBase
    {
        private readonly IUiFactory _uiFactory;
        private readonly IMapMilestoneTutorialFacade _mapMilestoneTutorialFacade;
        /// <summary>
        /// Null until OnInitialize runs, so OverlayScene and the start, stop and dispose hooks
        /// depend on initialization happening first.
        /// </summary>
        private IBingoMapOverlayView _overlay;

        public MapMilestoneTutorialController(IMapMilestoneTutorialFacade mapMilestoneTutorialFacade,
            IUiFactory uiFactory,
            ITutorialApi tutorialApi,
            ITutorialStepsRepository stepsRepository,
            IMapTutorialWorkflowManager workflowManager,
            NavigationStack navigationStack,
            IShowTutorialPopupCommand showPopupCommand,
            ISceneHolder sceneHolder,
            MapMilestoneTutorialStepsFactory factory
        )
            : base(uiFactory,
                tutorialApi,
                stepsRepository,
                workflowManager,
                navigationStack,
                showPopupCommand,
                sceneHolder,
                factory
            )
        {
            _uiFactory = uiFactory;
            _mapMilestoneTutorialFacade = mapMilestoneTutorialFacade;
        }

        public override Monosyne.Scene.V3.ContainerNode OverlayScene
        {
            // Steps reach the overlay's content node through this property, so it only works after
            // OnInitialize has created _overlay.
            get { return _overlay.Content; }
        }

        protected override SceneType[] SceneTypes
        {
            // A new one-element array is built on every read.
            get { return new[] { SceneType.Bingo }; }
        }

        protected override void OnInitialize()
        {
            // The overlay is created before base initialization, so it already exists when base
            // code runs.
            _overlay = _uiFactory.Create<IBingoMapOverlayView>();
            base.OnInitialize();
        }

        protected override void OnStart()
        {
            // Attached to Canvas before base start, and removed in OnStop before base stop, which
            // mirrors this order.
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

        protected override void OnTutorialStarted()
        {
            // CreateFade and RemoveFade are inherited; the fade lasts from tutorial start to
            // tutorial finish.
            CreateFade();
        }

        protected override void OnTutorialFinished()
        {
            RemoveFade();
        }

        protected override bool IsTutorialAvailable()
        {
            // True when either the bonus rooms step or the rule book step is available; false only
            // when both are unavailable.
            return _mapMilestoneTutorialFacade.IsBonusRoomsStepAvailable ||
                   _mapMilestoneTutorialFacade.IsRuleBookStepAvailable;
        }
    }
}
