/*
 * Generic mandatory map tutorial that shows its steps over a content view of type TOverlay. The
 * overlay is built through the UI factory in OnInitialize, added to Canvas in OnStart and removed
 * in OnStop, each before the base call. Subclasses choose the overlay type and the scenes.
 */
using BB.Assets;
using BB.Controllers;
using BB.Features.Tutorial;
using BB.Features.Tutorial.Communication;
using BB.Features.Tutorial.Steps;
using BB.Features.Utils;

namespace BB.App.Tutorial.Common
{
    public abstract class OverlayMapMandatoryTutorialController<TOverlay> : MapMandatoryTutorialControllerBase where TOverlay : IContentView
    {
        private readonly IUiFactory _uiFactory;
        /// <summary>
        /// Default until OnInitialize, so OverlayScene and OnStart need initialization first.
        /// </summary>
        private TOverlay _overlay;

        protected OverlayMapMandatoryTutorialController(IUiFactory uiFactory,
            ITutorialApi tutorialApi,
            ITutorialStepsRepository stepsRepository,
            IMapTutorialWorkflowManager workflowManager,
            NavigationStack navigationStack,
            IShowTutorialPopupCommand showPopupCommand,
            ISceneHolder sceneHolder,
            ITutorialStepsFactory<IMapTutorialStepsContext> factory
        )
            : base(uiFactory, tutorialApi, stepsRepository, workflowManager, navigationStack, showPopupCommand, sceneHolder, factory)
        {
            _uiFactory = uiFactory;
        }

        public override Monosyne.Scene.V3.ContainerNode OverlayScene
        {
            // Steps read the overlay's content node here; it is only valid after OnInitialize.
            get { return _overlay.Content; }
        }

        protected override void OnInitialize()
        {
            // Created before base initialization, so the overlay exists before any base
            // initialization code runs.
            _overlay = _uiFactory.Create<TOverlay>();
            base.OnInitialize();
        }

        protected override void OnStart()
        {
            // Added before base start and removed in OnStop before base stop.
            Canvas.AddChild(_overlay);
            base.OnStart();
        }

        protected override void OnStop()
        {
            Canvas.RemoveChild(_overlay);
            base.OnStop();
        }
    }
}
