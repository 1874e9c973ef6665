/*
 * Drives the "progressbar" node in the given content, either setting a value at once or animating
 * toward it on the content's frame pulse. The last value written is cached, so each animation
 * starts from what the bar shows, even a point left by an interrupted animation.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.Unified.Services;
using Monosyne;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Slots.Common.Flow.Modules.PersonalProgressive.Unified.Views
{
    internal class UnifiedProgressiveBarView : UnifiedProgressiveWidgetView, IUnifiedProgressiveBarView
    {
        private readonly ProgressBarNode _progressBar;
        private readonly IFramePulse _pulse;

        private float _progress;
        private Animator _progressAnimator;

        public UnifiedProgressiveBarView(ContainerNode content)
            : base(content)
        {
            _progressBar = content.FindById<ProgressBarNode>("progressbar");
            _pulse = content.GetFramePulse();
        }

        public void SetProgress(float progress)
        {
            _progressBar.Numeric.Value = progress;
            _progress = progress;
        }

        public Task AnimateProgressAsync(float progress, int duration)
        {
            // Only one animation runs at a time: a running one is stopped and disposed before its
            // replacement is built.
            _progressAnimator?.Stop();
            _progressAnimator?.Dispose();

            _progressAnimator = new Animator(_pulse);
            // Each interpolation step goes through SetProgress, so _progress follows the visible
            // value; e.g. from 0.2 to 0.8, a stop halfway leaves _progress near 0.5 and the next
            // call starts there.
            _progressAnimator.LinearInterpolation(duration, _progress, progress, SetProgress);
            return _progressAnimator.AnimateAsync();
        }

        public override void Dispose()
        {
            _progressAnimator.DisposeIfNotNull();
            base.Dispose();
        }
    }
}
