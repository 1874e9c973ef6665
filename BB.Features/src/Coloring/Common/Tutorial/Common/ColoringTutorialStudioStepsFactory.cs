/*
 * Builds the tutorial steps for the coloring studio gallery screen, each from a tooltip step for a
 * node id that CreateNavigationTooltipStep wraps in a navigation decorator. The first four steps
 * use the skippable fade with FadeOutDurationMs, then 0. Three of those four also highlight studio
 * elements read from the elements holder. The last step waits on the go-to-editor button under a
 * plain fade with the durations reversed.
 */
using BB.Controllers;
using BB.Features.Coloring.Common.Tutorial.Views;
using BB.Features.SaveUpGame.Tutorial;
using BB.Features.SaveUpGame.Tutorial.Steps;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Coloring.Common.Tutorial.Common
{
    // ReSharper disable once ClassNeverInstantiated.Global
    internal class ColoringTutorialStudioStepsFactory : IColoringTutorialStudioStepsFactory
    {
        private readonly NavigationStack                      _navigationStack;
        private readonly IColoringTutorialView                _tutorialView;
        private readonly IColoringTutorialStudioElementsHolder _elementsHolder;
        private readonly ColoringTutorialConfig               _tutorialConfig;

        public ColoringTutorialStudioStepsFactory(NavigationStack navigationStack, IColoringTutorialView tutorialView, 
            IColoringTutorialStudioElementsHolder elementsHolder, ColoringTutorialConfig tutorialConfig)
        {
            _navigationStack = navigationStack;
            _tutorialView = tutorialView;
            _elementsHolder = elementsHolder;
            _tutorialConfig = tutorialConfig;
        }
        
        public ISaveUpTutorialStep CreateWelcomeStep() =>
            new SaveUpTutorialSkippableFadeStepDecorator(
                CreateNavigationTooltipStep("step_gallery_1"),
                _tutorialView.FadePlaceholder, _tutorialConfig.Fade, _tutorialConfig.FadeOutDurationMs, 0);

        public ISaveUpTutorialStep CreateDrawingPreviewStep() =>
            new SaveUpTutorialSkippableFadeStepDecorator(CreateNavigationTooltipStep("step_gallery_2"), 
                _tutorialView.FadePlaceholder, _tutorialConfig.Fade, _tutorialConfig.FadeOutDurationMs, 0)
                .WithHighlightTarget(() => _elementsHolder.DrawingPreviewNode, false);

        public ISaveUpTutorialStep CreateDrawingRewardsStep()
        {
            // The states object is read once here and captured, so both actions work on this same
            // instance even if the holder later returns a different one.
            var drawingRewardsStates = _elementsHolder.DrawingRewardsStates;
            return new SaveUpTutorialSkippableFadeStepDecorator(
                new SaveUpTutorialActionsStepDecorator(CreateNavigationTooltipStep("step_gallery_3"), 
                    () => drawingRewardsStates.ToState("highlight"), 
                    _ => drawingRewardsStates.ToState("static")),
                _tutorialView.FadePlaceholder, _tutorialConfig.Fade, _tutorialConfig.FadeOutDurationMs, 0)
                .WithHighlightTarget(() => _elementsHolder.DrawingRewardsNode, false);
        }

        public ISaveUpTutorialStep CreateAlbumRewardsStep() =>
            new SaveUpTutorialSkippableFadeStepDecorator(CreateNavigationTooltipStep("step_gallery_4"), 
                _tutorialView.FadePlaceholder, _tutorialConfig.Fade, _tutorialConfig.FadeOutDurationMs, 0)
                .WithHighlightTarget(() => _elementsHolder.AlbumRewardsNode, false);

        public ISaveUpTutorialStep CreateGoToEditorStep()
        {
            // The button node is read once, so the button decorator and the highlight target get
            // the same node. The other steps read holder nodes lazily through their lambdas.
            var goToEditorButtonNode = _elementsHolder.GoToEditorButtonNode;
            return new SaveUpTutorialFadeStepDecorator(
                    new SaveUpTutorialBreakableButtonStepDecorator(CreateNavigationTooltipStep("step_gallery_5"), 
                        new[] {goToEditorButtonNode}, SaveUpTutorialStepResult.Continue),
                    _tutorialView.FadePlaceholder, _tutorialConfig.Fade, 0, _tutorialConfig.FadeOutDurationMs)
                .WithHighlightTarget(() => goToEditorButtonNode, true);
        }

        /// <summary>
        /// Identical to the helper in the editor steps factory: it creates the tooltip component
        /// and wraps it in a navigation decorator with true.
        /// </summary>
        private ISaveUpTutorialStep CreateNavigationTooltipStep(string nodeId)
        {
            var step = new SaveUpTutorialTooltipStep(_tutorialView.CreateTooltipComponent(nodeId));
            return new SaveUpTutorialNavigationStepDecorator(_navigationStack, step, true);
        }
    }
}
