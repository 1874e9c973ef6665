/*
 * Binds the gradual-unlock progress bar view to the nodes of a scene container and exposes the
 * operations the controller sequences. The constructor looks up the required nodes by id and
 * switches the bar control into its progress-bar state. SetFeature picks the icon, and SetProgress
 * fixes the range and the label. The async methods animate the fill or wait for and play control
 * states.
 */
using System;
using System.Threading.Tasks;
using BB.Features.GradualUnlock.Model;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;

namespace BB.Features.GradualUnlock.LevelUp.View
{
    class GradualUnlockProgressBarComponent : IGradualUnlockProgressBarComponent
    {
        private readonly ContainerNode _root;
        private readonly IControlComponentHolder _iconHolder;
        private readonly ProgressBarNode _progressBar;
        private readonly AbstractTextRendererNode _unlockLevel;
        private readonly IControlComponentHolder _progressBarHolder;

        public GradualUnlockProgressBarComponent(ContainerNode root)
        {
            _root = root;
            // FindByIdAndVerify is used for each lookup, so construction depends on every one of
            // these ids being present in the container.
            _iconHolder = root.FindByIdAndVerify<IControlComponentHolder>("icons_states");
            _progressBarHolder = root.FindByIdAndVerify<IControlComponentHolder>("progressCtrl");
            var progressBarCtrl = root.FindByIdAndVerify<IControlComponentHolder>("progress_bar_ctrl");
            _progressBar = root.FindByIdAndVerify<ProgressBarNode>("progress_level");
            _unlockLevel = root.FindByIdAndVerify<AbstractTextRendererNode>("tf_next_level2");
            // Set once here; progressBarCtrl is not kept because nothing changes it later.
            progressBarCtrl.ToState("with_progress_bar");
        }

        public void SetFeature(GradualUnlockFeature feature)
        {
            // Only Teams, Chef and SpecialEvents have icons. Undefined, SeasonalRooms and
            // BonusRooms throw NotSupportedException, and values outside the enum throw
            // ArgumentOutOfRangeException.
            switch (feature)
            {
                case GradualUnlockFeature.SpecialEvents:
                    _iconHolder.ToState("events");
                    break;
                case GradualUnlockFeature.Chef:
                    _iconHolder.ToState("chef");
                    break;
                case GradualUnlockFeature.Teams:
                    _iconHolder.ToState("teams");
                    break;
                case GradualUnlockFeature.Undefined:
                case GradualUnlockFeature.SeasonalRooms:
                case GradualUnlockFeature.BonusRooms:
                    throw new NotSupportedException();
                default:
                    throw new ArgumentOutOfRangeException(nameof(feature), feature, null);
            }
        }

        public void SetProgress(long current, long min, long max)
        {
            // SetValues takes min, current, max, which differs from this method's current, min,
            // max parameter order.
            _progressBar.Numeric.SetValues(min, current, max);
            // The label shows max, which the controller passes as the next feature's unlock level.
            _unlockLevel.SetText(max.ToString());
        }

        /// <summary>
        /// The fill moves linearly from its present value to progress over durationMs, driven by
        /// the root's frame pulse.
        /// </summary>
        public Task UpdateProgressAsync(float progress, int durationMs) => new AnimateProgressBarValueAction(
            _progressBar, progress, durationMs,
            MathHelper.LinearFloatInterpolationDelegate).StartActionAsync(_root.GetFramePulse());

        /// <summary>
        /// Completes when the progress control reaches the "static" state.
        /// </summary>
        public Task WaitForStarArrivedAsync() => _progressBarHolder.WaitForStateAsync("static");

        public Task PlayProgressCompletedAsync() => _progressBarHolder.ToStateAsync("completed");

        public Task PlayProgressNotCompletedAsync() => _progressBarHolder.ToStateAsync("not_completed");
    }
}
