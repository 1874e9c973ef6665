/*
 * Plays one particle sweep along a progress bar. It switches the particle holder to "active",
 * moves the bar value linearly from a start position to a target, then switches the holder to
 * "inactive".
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt.Utils;
using Monosyne.Actions.Interval;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;

namespace BB.Features.ScratchCards.ProgressMap.Views
{
    class MilestoneCompleteAnimationView : UiControl, IMilestoneCompleteAnimationView
    {
        private readonly ProgressBarNode _progressBar;
        private readonly IControlComponentHolder _particleStates;
        private readonly float _animationDurationMs;

        public MilestoneCompleteAnimationView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _progressBar = rootNode.FindById<ProgressBarNode>("progression_particle");
            _particleStates = rootNode.FindById<IControlComponentHolder>("particle");
            // The length of the particle's "active" state is read once and used as the time for a
            // sweep across the whole bar.
            _animationDurationMs = _particleStates.FindStateDuration("active");
        }

        public async Task AnimateToPositionAsync(int position, int maxPosition, int startPosition = 0)
        {
            // The duration scales with position over maxPosition: an active state of 2000 with
            // position 25 and max 100 gives 500. The scale uses the absolute position, not the
            // distance from startPosition. With maxPosition 0, the float division gives infinity
            // or NaN rather than throwing.
            float duration = _animationDurationMs * position / maxPosition;
            // Resets the bar so its value equals startPosition before the sweep starts, whatever
            // the bar showed before.
            _progressBar.Numeric.SetValues(startPosition, startPosition, maxPosition);
            _particleStates.ToState("active");
            // The interpolation runs on the bar's frame pulse and is awaited, so "inactive" is set
            // only after the sweep finishes.
            await GetProgressAnimation(v => _progressBar.Numeric.Value = v, duration, startPosition, position).StartActionAsync(_progressBar.FramePulse);
            _particleStates.ToState("inactive");
        }

        /// <summary>
        /// Builds a linear float interpolation from start to end over duration, and reports each
        /// new value through setValues.
        /// </summary>
        private static AbstractIntervalAction GetProgressAnimation(Action<float> setValues, float duration, float start, float end)
        {
            var progressAnimation = new InterpolateIntervalAction<float>().WithParameters(duration, start, end, MathHelper.LinearInterpolation);
            progressAnimation.ValueChange += setValues;
            return progressAnimation;
        }
    }
}
