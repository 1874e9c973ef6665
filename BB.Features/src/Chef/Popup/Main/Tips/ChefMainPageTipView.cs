/*
 * Tip view with a progress bar and a "points to next" label. It starts at a given percent and
 * eases to a target percent before switching to its "animate" state. WithProgress must be called
 * before Animate, because it sets the start value and stores the target that the tween runs
 * toward. All progress updates go through the virtual SetProgressValue, so subclasses can mirror
 * each animated value elsewhere.
 */
using System.Threading.Tasks;
using Monosyne.Content;
using Monosyne.Components;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Utils;
using Monosyne.Utils.Tweeners;

namespace BB.Features.Chef.Popup.Main.Tips
{
    internal class ChefMainPageTipView : ChefMainPageTipViewBase
    {
        private const float DefaultPercent = 0f;
        private const float CompletedPercent = 100f;
        private const int AnimateProgressDurationMs = 800;

        private readonly ProgressBarNode _tierProgress;
        private readonly AbstractTextRendererNode _pointsToNextText;

        private float _targetPercent;
        
        public ChefMainPageTipView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            // FindByIdAndVerify is used for both nodes because every later call dereferences them
            // without a null check.
            _tierProgress = rootNode.FindByIdAndVerify<ProgressBarNode>("progress");
            _pointsToNextText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_points_to_next");

            // The bar starts at 0 on a 0–100 scale, so startPercent and targetPercent are whole
            // percents, not fractions.
            _tierProgress.Numeric.SetValues(DefaultPercent, DefaultPercent, CompletedPercent);
        }

        /// <summary>
        /// This is async void, so callers cannot await it. The "animate" state is entered only
        /// after the progress tween has finished.
        /// </summary>
        public override async void Animate()
        {
            await AnimateProgressAsync();
            await TipStates.ToStateAsync("animate");
        }

        /// <summary>
        /// Returns this so the factory can chain it after WithTierId.
        /// </summary>
        public ChefMainPageTipView WithProgress(int startPercent, int targetPercent, int pointsToTarget)
        {
            SetProgressValue(startPercent);
            _targetPercent = targetPercent;
            SetPointsToTarget(pointsToTarget);
            return this;
        }

        private void SetPointsToTarget(int pointsToTarget)
        {
            _pointsToNextText.SetText(pointsToTarget.ToCommaSeparatedString());
        }

        /// <summary>
        /// The tween calls this every frame. Overrides must call the base so the bar itself keeps
        /// moving.
        /// </summary>
        protected virtual void SetProgressValue(float progress)
        {
            _tierProgress.Numeric.Value = progress;
        }

        /// <summary>
        /// The tween starts from the bar's current value, set by WithProgress, not from a stored
        /// start. For example, going from 40 to 75 passes eased values through SetProgressValue
        /// over 800 ms, fast at first and slow near 75.
        /// </summary>
        private Task AnimateProgressAsync()
        {
            var animator = new Animator(Content.GetFramePulse());
            animator.LinearInterpolation(AnimateProgressDurationMs,
                _tierProgress.Numeric.Value,
                _targetPercent,
                SetProgressValue,
                Quad.EaseOutOnUnitIntervalDelegate);
            return animator.AnimateAsync();
        }
    }
}
