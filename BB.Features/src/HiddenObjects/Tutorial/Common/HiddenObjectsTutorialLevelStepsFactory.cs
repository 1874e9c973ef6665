/*
 * Builds the six steps of the hidden-objects level tutorial, one per node id from step_level_1 to
 * step_level_6 in the tutorial view. Each step is a tooltip step wrapped in a navigation
 * decorator. The slots, timer and hints steps get one more, outer highlight decorator that targets
 * a node from the level elements holder inside the tutorial content. The factory keeps only its
 * three injected dependencies, and each call builds new decorator objects.
 */
using BB.Controllers;
using BB.Features.HiddenObjects.Tutorial.Views;
using BB.Features.SaveUpGame.Tutorial;
using BB.Features.SaveUpGame.Tutorial.Steps;
using Monosyne.Scene.V3;

namespace BB.Features.HiddenObjects.Tutorial.Common
{
    /// <summary>
    /// Step ids step_level_1 to step_level_6 must exist in the tutorial view scene.
    /// </summary>
    class HiddenObjectsTutorialLevelStepsFactory : IHiddenObjectsTutorialLevelStepsFactory
    {
        readonly NavigationStack _navigationStack;
        readonly IHiddenObjectsTutorialView _tutorialView;
        /// <summary>
        /// Supplies the slots, timer and hints nodes; each is read when its step is created, not
        /// when the factory is constructed.
        /// </summary>
        readonly IHiddenObjectsTutorialLevelElementsHolder _levelElementsHolder;

        public HiddenObjectsTutorialLevelStepsFactory(
            NavigationStack navigationStack,
            IHiddenObjectsTutorialView tutorialView,
            IHiddenObjectsTutorialLevelElementsHolder levelElementsHolder)
        {
            _navigationStack = navigationStack;
            _tutorialView = tutorialView;
            _levelElementsHolder = levelElementsHolder;
        }

        /// <summary>
        /// The welcome, zoom and move-on steps have no highlight, only the tooltip with back-button
        /// handling.
        /// </summary>
        public ISaveUpTutorialStep CreateWelcomeStep()
        {
            return CreateNavigationTooltipStep("step_level_1");
        }

        public ISaveUpTutorialStep CreateSlotsStep()
        {
            // The highlight wraps the tooltip step so the slots node stands out under the tooltip
            // within the tutorial content.
            return new SaveUpTutorialHighlightStepDecorator(
                innerStep: CreateNavigationTooltipStep("step_level_2"),
                containerNode: _tutorialView.Content,
                highlightTargets: new[] { _levelElementsHolder.SlotsNode });
        }

        public ISaveUpTutorialStep CreateZoomStep()
        {
            return CreateNavigationTooltipStep("step_level_3");
        }

        /// <summary>
        /// Same layering as CreateSlotsStep, with the timer node as the single highlight target
        /// over step_level_4.
        /// </summary>
        public ISaveUpTutorialStep CreateTimerStep()
        {
            return new SaveUpTutorialHighlightStepDecorator(
                innerStep: CreateNavigationTooltipStep("step_level_4"),
                containerNode: _tutorialView.Content,
                highlightTargets: new[] { _levelElementsHolder.TimerNode });
        }

        public ISaveUpTutorialStep CreateHintsStep()
        {
            return new SaveUpTutorialHighlightStepDecorator(
                innerStep: CreateNavigationTooltipStep("step_level_5"),
                containerNode: _tutorialView.Content,
                highlightTargets: new[] { _levelElementsHolder.HintsNode });
        }

        public ISaveUpTutorialStep CreateMoveOnStep()
        {
            return CreateNavigationTooltipStep("step_level_6");
        }

        /// <summary>
        /// Wrapping order is tooltip innermost, then navigation; callers that add a highlight wrap
        /// this result, so the highlight is the outermost layer.
        /// </summary>
        ISaveUpTutorialStep CreateNavigationTooltipStep(string nodeId)
        {
            // alwaysOnTop keeps the step's back-button handler on top of the navigation stack, so
            // the back button does not leave the tutorial.
            var innerStep = new SaveUpTutorialTooltipStep(_tutorialView.CreateTooltipComponent(nodeId));

            return new SaveUpTutorialNavigationStepDecorator(
                navigationStack: _navigationStack,
                innerStep: innerStep,
                alwaysOnTop: true);
        }
    }
}
