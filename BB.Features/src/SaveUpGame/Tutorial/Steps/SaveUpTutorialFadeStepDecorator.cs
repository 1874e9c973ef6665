/*
 * Runs an inner step under a darkening overlay on a container, built fresh on each execution
 * through SaveUpTutorialFadeComponent. Targets added with WithHighlightTarget are kept as
 * resolvers and turned into render exclusions only when the step starts, so the target nodes are
 * looked up at that moment. The overlay can fade in before the inner step and fade out after it,
 * each only when its duration is positive; subclasses may change those checks. Cancellation
 * noticed after any await returns Cancel. In every case the overlay and its exclusions are removed
 * when the using blocks exit.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.SaveUpGame.Tutorial.Steps.Common;
using BB.MonosyneExt.Scene.Renderers;
using BB.Utils;
using Monosyne.Scene.V3;

namespace BB.Features.SaveUpGame.Tutorial.Steps
{
    /// <summary>
    /// Applies darkening over parent container while step is executed.
    /// Decorator registers render exclusions from WithHighlightTarget action to highlight area of parent container.
    /// </summary>
    public class SaveUpTutorialFadeStepDecorator : ISaveUpTutorialStep
    {
        private const float ZeroFade = 0.0f;
        private readonly ISaveUpTutorialStep _innerStep;

        private readonly ContainerNode _containerNode;
        private readonly float _fade;

        private readonly int _fadeInDurationMs;

        private readonly int _fadeOutDurationMs;

        private readonly List<Func<IDedicatedRenderExclusion>> _renderExclusionResolvers = new List<Func<IDedicatedRenderExclusion>>();

        public SaveUpTutorialFadeStepDecorator(ISaveUpTutorialStep innerStep, ContainerNode containerNode, float fade, int fadeInDurationMs = 0, int fadeOutDurationMs = 0)
        {
            _innerStep = innerStep;
            _containerNode = containerNode;
            _fade = fade;
            _fadeInDurationMs = fadeInDurationMs;
            _fadeOutDurationMs = fadeOutDurationMs;
        }

        public async Task<SaveUpTutorialStepResult> ExecuteAsync(CancellationToken cancellationToken)
        {
            var dedicatedRenderExclusions = _renderExclusionResolvers.SelectArray(r => r());

            // With a fade-in, the overlay starts clear and animates up; without one, it appears at
            // full fade at once. For example, fade 0.6 with fadeIn 300 starts at 0 and reaches 0.6
            // after 300 ms, while fadeIn 0 starts at 0.6.
            var defaultFade = _fadeInDurationMs > 0 ? ZeroFade : _fade;

            using (var fadeComponent = new SaveUpTutorialFadeComponent(_containerNode, defaultFade))
            using (fadeComponent.AddExclusions(dedicatedRenderExclusions))
            {
                var isFadeInEnabled = CheckIfFadeInEnabled();
                if (isFadeInEnabled)
                {
                    // animate fade from 0 to _fade in _fadeInDurationMs
                    await fadeComponent.AnimateAsync(ZeroFade, _fade, _fadeInDurationMs);
                    if (cancellationToken.IsCancellationRequested)
                    {
                        return SaveUpTutorialStepResult.Cancel;
                    }
                }

                var stepResult = await _innerStep.ExecuteAsync(cancellationToken);
                // A cancelled inner step returns Cancel and skips the fade-out, and disposal then
                // removes the overlay immediately.
                if (cancellationToken.IsCancellationRequested)
                {
                    return SaveUpTutorialStepResult.Cancel;
                }

                var isFadeOutEnabled = CheckIfFadeOutEnabled(stepResult);
                if (isFadeOutEnabled)
                {
                    // animate fade from _fade to 0 in _fadeOutDurationMs
                    await fadeComponent.AnimateAsync(_fade, ZeroFade, _fadeOutDurationMs);
                    if (cancellationToken.IsCancellationRequested)
                    {
                        return SaveUpTutorialStepResult.Cancel;
                    }
                }

                return stepResult;
            }
        }

        /// <summary>
        /// Registers render exclusion for highlighting area of parent container.
        /// </summary>
        public SaveUpTutorialFadeStepDecorator WithHighlightTarget(Func<AbstractNode> resolver, bool isClickable = false)
        {
            // Returns this so several targets can be chained.
            AddDedicatedRenderExclusion(resolver, isClickable);
            return this;
        }

        protected virtual bool CheckIfFadeInEnabled()
        {
            return _fadeInDurationMs > 0;
        }

        /// <summary>
        /// The step result is ignored here. Overrides can use it to fade out only for some results.
        /// </summary>
        protected virtual bool CheckIfFadeOutEnabled(SaveUpTutorialStepResult stepResult)
        {
            return _fadeOutDurationMs > 0;
        }

        private void AddDedicatedRenderExclusion(Func<AbstractNode> resolver, bool isClickable = false)
        {
            _renderExclusionResolvers.Add(
                () =>
                {
                    var node = resolver();

                    // Clickable targets use WidgetsFromRegularExclusion with the flag, and others
                    // use RegularExclusion.
                    return isClickable
                        ? new WidgetsFromRegularExclusion(node, isClickable)
                        : new RegularExclusion(node);
                });
        }
    }
}
