/*
 * Builds the tutorial steps shown inside the drawing editor popup. Each step starts as a tooltip
 * step for a node id, which CreateNavigationTooltipStep wraps in a navigation decorator. Fade,
 * skip, event-break and highlight decorators are then layered on top. Most steps are finally
 * wrapped in a disposable decorator whose callback calls DeactivateInteractions on the editor
 * view. CreateDrawStep instead returns its fade decorator without that wrapper.
 */
using BB.Controllers;
using BB.Features.Coloring.Common.DrawingEditor.Views;
using BB.Features.Coloring.Common.Tutorial.Views;
using BB.Features.Coloring.Common.Utils;
using BB.Features.SaveUpGame.Tutorial;
using BB.Features.SaveUpGame.Tutorial.Steps;
using BB.Utils;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Coloring.Common.Tutorial.Common
{
    // ReSharper disable once ClassNeverInstantiated.Global
    internal class ColoringTutorialDrawingEditorStepsFactory : IColoringTutorialDrawingEditorStepsFactory
    {
        private readonly NavigationStack                         _navigationStack;
        private readonly IColoringTutorialView                   _tutorialView;
        private readonly IColoringDrawingEditorPopupView         _drawingEditorPopupView;
        private readonly ColoringTutorialConfig                  _tutorialConfig;
        private readonly ColoringEventAggregator                 _coloringEventAggregator;

        public ColoringTutorialDrawingEditorStepsFactory(NavigationStack navigationStack, IColoringTutorialView tutorialView,
            IColoringDrawingEditorPopupView drawingEditorPopupView, ColoringTutorialConfig tutorialConfig,
            ColoringEventAggregator coloringEventAggregator)
        {
            _navigationStack = navigationStack;
            _tutorialView = tutorialView;
            _drawingEditorPopupView = drawingEditorPopupView;
            _tutorialConfig = tutorialConfig;
            _coloringEventAggregator = coloringEventAggregator;
        }
        
        /// <summary>
        /// The highlight target is passed as a lambda, so FilledAreasNode is not read while the
        /// step is being built.
        /// </summary>
        public ISaveUpTutorialStep CreateFilledAreasStep() =>
            new SaveUpTutorialDisposableStepDecorator(
                new SaveUpTutorialSkippableFadeStepDecorator(CreateNavigationTooltipStep("step_editor_1"), _tutorialView.FadePlaceholder, _tutorialConfig.Fade,
                        _tutorialConfig.FadeOutDurationMs, _tutorialConfig.FadeInDurationMs)
                    .WithHighlightTarget(() => _drawingEditorPopupView.FilledAreasNode, false), () => _drawingEditorPopupView.DeactivateInteractions());

        /// <summary>
        /// Same layering as CreateFilledAreasStep, but the second duration is 0 and TabNode is
        /// highlighted.
        /// </summary>
        public ISaveUpTutorialStep CreateTabStep() =>
            new SaveUpTutorialDisposableStepDecorator(
                new SaveUpTutorialSkippableFadeStepDecorator(CreateNavigationTooltipStep("step_editor_2"), _tutorialView.FadePlaceholder, _tutorialConfig.Fade,
                        _tutorialConfig.FadeOutDurationMs, 0)
                    .WithHighlightTarget(() => _drawingEditorPopupView.TabNode, false), () => _drawingEditorPopupView.DeactivateInteractions());

        /// <summary>
        /// Uses the non-skippable fade decorator with no highlight target and the durations given
        /// as 0, then FadeOutDurationMs.
        /// </summary>
        public ISaveUpTutorialStep CreateReadyToTryStep() =>
            new SaveUpTutorialDisposableStepDecorator(
                new SaveUpTutorialFadeStepDecorator(CreateNavigationTooltipStep("step_editor_3"), _tutorialView.FadePlaceholder, _tutorialConfig.Fade, 0,
                    _tutorialConfig.FadeOutDurationMs), () => _drawingEditorPopupView.DeactivateInteractions());

        /// <summary>
        /// The breakable event decorator subscribes to and unsubscribes from PainterSelected
        /// through the two lambdas and is given Continue as its result. It sits under a LightFade
        /// with both durations 0. The highlight flag is true here, unlike in the earlier steps.
        /// </summary>
        public ISaveUpTutorialStep CreatePaintersStep() =>
            new SaveUpTutorialDisposableStepDecorator(
                new SaveUpTutorialFadeStepDecorator(
                        new SaveUpTutorialBreakableEventStepDecorator(CreateNavigationTooltipStep("step_editor_4"),
                            a => _coloringEventAggregator.PainterSelected.Subscribe(a),
                            a => _coloringEventAggregator.PainterSelected.Unsubscribe(a),
                            SaveUpTutorialStepResult.Continue), _tutorialView.FadePlaceholder,
                        _tutorialConfig.LightFade, 0, 0)
                    .WithHighlightTarget(() => _drawingEditorPopupView.PaintersNode, true), () => _drawingEditorPopupView.DeactivateInteractions());

        public ISaveUpTutorialStep CreateDrawStep()
        {
            var fadeStep = new SaveUpTutorialFadeStepDecorator(
                new SaveUpTutorialBreakableEventStepDecorator(CreateNavigationTooltipStep("step_editor_5"),
                    a => _coloringEventAggregator.DrawingAreaPainted.Subscribe(a),
                    a => _coloringEventAggregator.DrawingAreaPainted.Unsubscribe(a), SaveUpTutorialStepResult.Continue),
                _tutorialView.FadePlaceholder, _tutorialConfig.LightFade, 0, 0);
            // Adds one highlight target per drawing node. Because the lambda parameter n is a new
            // variable on each call, each closure keeps its own node. DrawingNodes is enumerated
            // now, so nodes added to it later are not highlighted.
            _drawingEditorPopupView.DrawingNodes.ForEach(n => fadeStep.WithHighlightTarget((() => n), true));
            return fadeStep;
        }

        /// <summary>
        /// Passes FadeInDurationMs first and FadeOutDurationMs second, which is the reverse of the
        /// order in CreateFilledAreasStep.
        /// </summary>
        public ISaveUpTutorialStep CreateDoingGreatStep() =>
            new SaveUpTutorialDisposableStepDecorator(
                new SaveUpTutorialFadeStepDecorator(CreateNavigationTooltipStep("step_editor_6"), _tutorialView.FadePlaceholder, _tutorialConfig.Fade,
                    _tutorialConfig.FadeInDurationMs, _tutorialConfig.FadeOutDurationMs), () => _drawingEditorPopupView.DeactivateInteractions());
        
        /// <summary>
        /// Every step built by this factory passes true to the navigation decorator.
        /// </summary>
        private ISaveUpTutorialStep CreateNavigationTooltipStep(string nodeId)
        {
            var step = new SaveUpTutorialTooltipStep(_tutorialView.CreateTooltipComponent(nodeId));
            return new SaveUpTutorialNavigationStepDecorator(_navigationStack, step, true);
        }
    }
}
