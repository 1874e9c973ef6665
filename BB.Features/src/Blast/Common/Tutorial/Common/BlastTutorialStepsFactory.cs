/*
 * Builds the five intro tutorial steps by layering decorators. Each step takes a tooltip, found by
 * node id in the tutorial view, and runs it under the navigation stack. That step is wrapped in a
 * fade decorator, given a highlight of a popup node in three of the five cases, and made breakable
 * by the skip button with a Skip result. Only the first two steps use the skippable fade
 * decorator.
 */
using BB.Controllers;
using BB.Features.Blast.Common.Minigame.Views;
using BB.Features.Blast.Common.Tutorial.Views;
using BB.Features.SaveUpGame.Tutorial;
using BB.Features.SaveUpGame.Tutorial.Steps;
using BB.Features.SaveUpGame.Tutorial.Steps.Common;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Blast.Common.Tutorial.Common
{
  internal class BlastTutorialStepsFactory : IBlastTutorialStepsFactory
  {
    private readonly NavigationStack _navigationStack;
    private readonly IBlastTutorialView _blastTutorialView;
    private readonly IBlastMinigamePopupView _blastMinigamePopupView;
    private readonly BlastTutorialConfig _blastTutorialConfig;
    
    public BlastTutorialStepsFactory(NavigationStack navigationStack, IBlastTutorialView blastTutorialView, 
      IBlastMinigamePopupView blastMinigamePopupView, BlastTutorialConfig blastTutorialConfig)
    {
      _navigationStack = navigationStack;
      _blastTutorialView = blastTutorialView;
      _blastMinigamePopupView = blastMinigamePopupView;
      _blastTutorialConfig = blastTutorialConfig;
    }
    
    /// <summary>
    /// Only this step passes FadeInDurationMs. Each later step passes FadeOutDurationMs in that
    /// same argument position and 0 after it. With Default values, this step gets 300 and 300, and
    /// the others get 300 and 0.
    /// </summary>
    public ISaveUpTutorialStep CreateWelcomeStep()
    {
      return WrapWithSkipByButtonStep(new SaveUpTutorialSkippableFadeStepDecorator(
        CreateTooltipStep("intro_step_1"),
        _blastTutorialView.FadePlaceholder,
        _blastTutorialConfig.Fade,
        _blastTutorialConfig.FadeInDurationMs,
        _blastTutorialConfig.FadeOutDurationMs));
    }

    public ISaveUpTutorialStep CreateExtraPickStep()
    {
      // The highlight target is a lambda, so ExtraPicksNode is read when the step asks for it, not
      // when the step is built.
      return WrapWithSkipByButtonStep(new SaveUpTutorialSkippableFadeStepDecorator(
        CreateTooltipStep("intro_step_2"),
        _blastTutorialView.FadePlaceholder,
        _blastTutorialConfig.Fade,
        _blastTutorialConfig.FadeOutDurationMs, 0)
        .WithHighlightTarget(()=>_blastMinigamePopupView.ExtraPicksNode));
    }
    
    public ISaveUpTutorialStep CreateRoundRewardsStep()
    {
      return WrapWithSkipByButtonStep(new SaveUpTutorialFadeStepDecorator(
        CreateTooltipStep("intro_step_3"),
        _blastTutorialView.FadePlaceholder,
        _blastTutorialConfig.Fade,
        _blastTutorialConfig.FadeOutDurationMs, 0)
        .WithHighlightTarget(()=>_blastMinigamePopupView.RoundRewardsNode));
    }
    
    public ISaveUpTutorialStep CreateEventRewardsStep()
    {
      return WrapWithSkipByButtonStep(new SaveUpTutorialFadeStepDecorator(
        CreateTooltipStep("intro_step_4"),
        _blastTutorialView.FadePlaceholder,
        _blastTutorialConfig.Fade,
        _blastTutorialConfig.FadeOutDurationMs, 0)
        .WithHighlightTarget(()=>_blastMinigamePopupView.EventRewardsNode));
    }

    public ISaveUpTutorialStep CreateReadyToGoStep()
    {
      return WrapWithSkipByButtonStep(new SaveUpTutorialFadeStepDecorator(
        CreateTooltipStep("intro_step_5"),
        _blastTutorialView.FadePlaceholder,
        _blastTutorialConfig.Fade,
        _blastTutorialConfig.FadeOutDurationMs, 0));
    }
    
    /// <summary>
    /// Each call creates a fresh tooltip component for nodeId through the view, wraps it in a
    /// tooltip step and places that step under the navigation stack.
    /// </summary>
    private ISaveUpTutorialStep CreateTooltipStep(string nodeId)
    {
      return new SaveUpTutorialNavigationStepDecorator(_navigationStack,
        new SaveUpTutorialTooltipStep(_blastTutorialView.CreateTooltip(nodeId)), true);
    }

    /// <summary>
    /// The skip button is the only breaking button, and breaking through it ends the wrapped step
    /// with SaveUpTutorialStepResult.Skip.
    /// </summary>
    private ISaveUpTutorialStep WrapWithSkipByButtonStep(ISaveUpTutorialStep inner)
    {
      return new SaveUpTutorialBreakableButtonStepDecorator(inner,
        new AbstractButtonNode[] {_blastTutorialView.SkipButtonNode}, SaveUpTutorialStepResult.Skip);
    }
  }
}
