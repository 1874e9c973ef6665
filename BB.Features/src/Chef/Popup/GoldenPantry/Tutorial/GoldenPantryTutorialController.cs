/*
 * Runs the golden pantry tutorial as a child controller of the page. The constructor sets the
 * resource bundle key from the session's tutorial path and builds a step context holding this
 * controller plus the glass table and golden pantry table views. On start it creates a fade and
 * then runs the tutorial steps; when the tutorial finishes the fade is removed. It declares no
 * scene types and no overlay scene.
 */
using BB.Assets;
using BB.Controllers;
using BB.Features.Chef.Infrastructure;
using BB.Features.Chef.Popup.GoldenPantry.Tutorial.Infra;
using BB.Features.Tutorial;
using BB.Features.Utils;
namespace BB.Features.Chef.Popup.GoldenPantry.Tutorial
{
    class GoldenPantryTutorialController : TutorialControllerBase<IGoldenPantryTutorialStepsContext>
    {
        protected override IGoldenPantryTutorialStepsContext Context { get; }
        protected override SceneType[] SceneTypes => System.Array.Empty<SceneType>();
        public override Monosyne.Scene.V3.ContainerNode OverlayScene => null;

        public GoldenPantryTutorialController(
            IUiFactory uiFactory,
            ITutorialFacade tutorialFacade,
            NavigationStack navigationStack,
            IShowTutorialPopupCommand showPopupCommand,
            ISceneHolder sceneHolder,
            IGoldenPantryTutorialStepsFactory factory,
            IChefResourcesPathResolver chefResourcesPathResolver,
            Domain.Sessions.ChefSession chefSession,
            IGoldenPantryTutorialViewsProvider goldenPantryTutorialViewsProvider)
            : base(
                uiFactory,
                tutorialFacade,
                navigationStack,
                showPopupCommand,
                sceneHolder,
                factory)
        {
            ResourcesBundleId = ResourceMetadataUtils.GetContentNodeKey(chefResourcesPathResolver.GetGoldenPantryTutorialPath(chefSession.Id));

            Context = new GoldenPantryTutorialStepsContext(this, goldenPantryTutorialViewsProvider.GlassTable, goldenPantryTutorialViewsProvider.GoldenPantryTable);
        }

        protected override async void OnStart()
        {
            // Called directly before running the steps, so the fade exists before the first step
            // asks the context for it.
            OnTutorialStarted();
            await RunTutorialAsync();
        }

        protected override void OnTutorialStarted()
        {
            CreateFade(0f);
        }

        protected override void OnTutorialFinished()
        {
            RemoveFade();
        }

        /// <summary>
        /// Always true; whether the tutorial is shown at all is decided by the page controller's
        /// completed-step check.
        /// </summary>
        protected override bool IsTutorialAvailable() => true;
    }
}
