/*
 * Fade decorator whose fade-out runs only when the inner step ends with Skip and the fade-out
 * duration is positive. For Continue, the overlay is removed without animation.
 */
using BB.MonosyneExt.Scene.Renderers;
using Monosyne.Scene.V3;

namespace BB.Features.SaveUpGame.Tutorial.Steps
{
    public class SaveUpTutorialSkippableFadeStepDecorator : SaveUpTutorialFadeStepDecorator
    {
        /// <summary>
        /// fadeOutOnSkipDurationMs becomes the base fade-out duration.
        /// </summary>
        public SaveUpTutorialSkippableFadeStepDecorator(ISaveUpTutorialStep innerStep, ContainerNode containerNode, float fade, int fadeOutOnSkipDurationMs, int fadeInDurationMs = 0)
            : base(innerStep, containerNode, fade, fadeInDurationMs, fadeOutOnSkipDurationMs)
        {
        }

        protected override bool CheckIfFadeOutEnabled(SaveUpTutorialStepResult stepResult)
        {
            return base.CheckIfFadeOutEnabled(stepResult) && stepResult == SaveUpTutorialStepResult.Skip;
        }
    }
}
