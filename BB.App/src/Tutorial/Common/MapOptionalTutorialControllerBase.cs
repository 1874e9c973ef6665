/*
 * Abstract optional branch of the map tutorial hierarchy that adds no members of its own. Its
 * constructor hands all eight dependencies unchanged to MapTutorialControllerBase, so optional
 * controllers get their shared event handling and step context from there.
 */
using BB.Assets;
using BB.Controllers;
using BB.Features.Tutorial;
using BB.Features.Tutorial.Communication;
using BB.Features.Tutorial.Steps;
using BB.Features.Utils;

namespace BB.App.Tutorial.Common
{
    public abstract class MapOptionalTutorialControllerBase : MapTutorialControllerBase
    {
        /// <summary>
        /// Protected because the class is abstract; a concrete subclass must supply a step factory
        /// typed for IMapTutorialStepsContext.
        /// </summary>
        protected MapOptionalTutorialControllerBase(IUiFactory uiFactory,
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
        }
    }
}
