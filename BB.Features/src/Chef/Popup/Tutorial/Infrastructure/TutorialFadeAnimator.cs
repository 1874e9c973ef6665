/*
 * Moves a FadeNode's Fade value by linear interpolation driven by frame pulses. It remembers the
 * last value it set, so each new fade starts where the previous one stopped. Each start disposes
 * the current animator before creating a new one. FadeIn and FadeOut start the async versions
 * without waiting for them, and fade-out always targets 0.
 */
using System;
using System.Threading.Tasks;
using BB.MonosyneExt;
using BB.MonosyneExt.Scene;
using BB.MonosyneExt.Utils;
using Monosyne;

namespace BB.Features.Chef.Popup.Tutorial.Infrastructure
{
    internal class TutorialFadeAnimator : ITutorialFadeAnimator, IDisposable
    {
        public const float DefaultFadeInOutDuration = 500f;
        public const float DefaultFadeAmount = 0.8f;
        private readonly FadeNode _fadeNode;
        private readonly IFramePulse _framePulse;
        private Animator _animator;
        /// <summary>
        /// Updated on every interpolated frame through SetFadeAmount. Example: a fade-in from 0 to
        /// 0.8 that is cut off at 0.4 means the next FadeOut interpolates from 0.4 down to 0.
        /// </summary>
        private float _currentFade;

        public TutorialFadeAnimator(FadeNode fadeNode, IFramePulse framePulse, float initialFade)
        {
            _fadeNode = fadeNode;
            _framePulse = framePulse;
            _currentFade = initialFade;
            _animator = new Animator(framePulse);
        }

        public Task FadeInAsync(float toFadeAmount = DefaultFadeAmount, float duration = DefaultFadeInOutDuration)
        {
            return StartAnimatorAsync(_currentFade, toFadeAmount, duration);
        }

        public void FadeIn(float toFadeAmount = DefaultFadeAmount, float duration = DefaultFadeInOutDuration)
        {
            StartAnimator(_currentFade, toFadeAmount, duration);
        }

        public Task FadeOutAsync(float duration = DefaultFadeInOutDuration)
        {
            return StartAnimatorAsync(_currentFade, 0, duration);
        }

        public void FadeOut(float duration = DefaultFadeInOutDuration)
        {
            StartAnimator(_currentFade, 0, duration);
        }

        public void Dispose()
        {
            _animator.DisposeIfNotNull();
        }

        private async Task StartAnimatorAsync(float from, float to, float duration)
        {
            // Disposes whichever animator is current before going on, including the one made in
            // the constructor or one still running from an earlier call.
            _animator.DisposeIfNotNull();
            // When start and target differ by less than 1e-5, the value is set at once and no
            // animator is created; for example, FadeOut when the fade is already 0.
            if (Math.Abs(from - to) < 1e-05f)
            {
                SetFadeAmount(to);
            }
            else
            {
                // The new animator is stored in the field so that a later call or Dispose can
                // reach it; the using disposes it once AnimateAsync finishes.
                using (_animator = new Animator(_framePulse))
                {
                    _animator.LinearInterpolation(duration, from, to, SetFadeAmount);
                    await _animator.AnimateAsync();
                }
            }
        }

        /// <summary>
        /// As async void, this gives callers nothing to await and no way to observe exceptions; use
        /// the Task-returning methods when order matters.
        /// </summary>
        private async void StartAnimator(float from, float to, float duration)
        {
            await StartAnimatorAsync(from, to, duration);
        }

        private void SetFadeAmount(float fadeAmount)
        {
            _currentFade = fadeAmount;
            _fadeNode.Fade = fadeAmount;
        }
    }
}
