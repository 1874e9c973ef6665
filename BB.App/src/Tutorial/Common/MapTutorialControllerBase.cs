/*
 * Shared base for map tutorials in which the controller serves as its own step context, so steps
 * receive the controller itself. It exposes the canvas parent as a shared scene and the workflow
 * manager. It turns game enter and exit events into workflow reports.
 */
using BB.App.Events;
using BB.Assets;
using BB.Controllers;
using BB.Features.Tutorial;
using BB.Features.Tutorial.Communication;
using BB.Features.Tutorial.Steps;
using BB.Features.Utils;
using Monosyne.Scene.V3;

namespace BB.App.Tutorial.Common
{
    public abstract class MapTutorialControllerBase : TutorialControllerBase<IMapTutorialStepsContext>, IMapTutorialStepsContext
    {
        protected MapTutorialControllerBase(IUiFactory uiFactory,
            ITutorialApi tutorialApi,
            ITutorialStepsRepository stepsRepository,
            IMapTutorialWorkflowManager workflowManager,
            NavigationStack navigationStack,
            IShowTutorialPopupCommand showPopupCommand,
            ISceneHolder sceneHolder,
            ITutorialStepsFactory<IMapTutorialStepsContext> factory
        )
            : base(uiFactory, tutorialApi, stepsRepository, navigationStack, showPopupCommand, sceneHolder, factory)
        {
            // The workflow manager is not passed to the base constructor; it is kept here only and
            // exposed through IMapTutorialStepsContext.
            WorkflowManager = workflowManager;
        }

        protected override IMapTutorialStepsContext Context
        {
            // Returning this means steps act directly on this controller's SharedScene,
            // WorkflowManager and other context members.
            get { return this; }
        }

        /// <summary>
        /// Assumes Canvas has a parent that is a ContainerNode; the cast is re-evaluated on every
        /// read.
        /// </summary>
        public ContainerNode SharedScene => (ContainerNode)Canvas.Parent;

        public IMapTutorialWorkflowManager WorkflowManager { get; }

        protected override bool HandleEvent(IEvent e)
        {
            if (e is GameEnteredEvent)
            {
                WorkflowManager.ReportGameStarted();
                // Returning true consumes the event, so base.HandleEvent never sees
                // GameEnteredEvent or GameExitEvent.
                return true;
            }

            if (e is GameExitEvent)
            {
                WorkflowManager.ReportGameEnded();
                return true;
            }

            // All other events fall through to the base controller's handling.
            return base.HandleEvent(e);
        }
    }
}
