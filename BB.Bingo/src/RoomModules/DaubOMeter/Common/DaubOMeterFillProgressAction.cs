/*
 * Runs, as one action, a parallel group that fires the bar-filling sound and animates the marker's
 * percentage text. Unless only the text is wanted, the group also animates the fill bar and the
 * marker bar. Begin, End and Update forward to that inner group, so the caller schedules only this
 * wrapper.
 */
namespace BB.Bingo.RoomModules.DaubOMeter.Common
{
    using BB.Bingo.Common.Sounds;
    using BB.Bingo.RoomModules.DaubOMeter.FeatureBar.Views;
    using BB.MonosyneExt.Actions;

    using Monosyne;
    using Monosyne.Actions;
    using Monosyne.Actions.Interval;
    using Monosyne.Scene.V3;
    using Monosyne.Scene.V3.Widgets;
    using Monosyne.Utils;

    internal class DaubOMeterFillProgressAction : AbstractAction
    {
        private readonly IBingoSoundPlayer _soundPlayer;
        private readonly AbstractAction _fillAction;

        public DaubOMeterFillProgressAction(int fromProgress, int toProgress, DaubOMeterProgressMarker marker, ProgressBarNode progressFill, IBingoSoundPlayer soundPlayer, bool onlyText)
        {
            _soundPlayer = soundPlayer;
            // The inner group is built once, so each Begin/End pair drives the same instance.
            _fillAction = CreateFillAction(fromProgress, toProgress, marker.TextNode, marker.ProgressBar, progressFill, onlyText);
        }

        public override void Begin()
        {
            // The inner group begins before the base state changes, so it is ready before the
            // first Update.
            _fillAction.Begin();
            base.Begin();
        }

        public override void End()
        {
            _fillAction.End();
            base.End();
        }

        protected override bool Update(float elapsedTime, float lastUpdateTime)
        {
            // Steps the inner group by lastUpdateTime and returns its result as this action's own.
            return _fillAction.Step(lastUpdateTime);
        }

        private AbstractAction CreateFillAction(int fromProgress, int toProgress, AbstractTextRendererNode markerText, ProgressBarNode progressMarker, ProgressBarNode progressFill, bool onlyText)
        {
            // The sound is a one-shot step inside the group, so it fires when the group starts.
            var sound = new FuncIntervalAction(() =>
            {
                _soundPlayer.PlaySound(DaubOMeterConstants.BarFillingSoundId, false, false, false);
            });
            // Counts linearly from fromProgress to toProgress over UpdateProgressDurationMs; going
            // from 20 to 80 shows "20%" rising to "80%".
            var animateText = new AnimateTextLabelLongValueAction(markerText, fromProgress, toProgress, DaubOMeterConstants.UpdateProgressDurationMs, MathHelper.LinearLongInterpolationDelegate,
                DaubOMeterConstants.ProgressTextTemplate);

            // In text-only mode both bars stay at their current values.
            if (onlyText)
            {
                return new ParallelInterval(sound, animateText);
            }

            // The bars animate from their current value to toProgress; fromProgress only affects
            // the text.
            var animbar = new AnimateProgressBarValueAction(progressFill, toProgress, DaubOMeterConstants.UpdateProgressDurationMs, MathHelper.LinearFloatInterpolationDelegate);
            var animateMarker = new AnimateProgressBarValueAction(progressMarker, toProgress, DaubOMeterConstants.UpdateProgressDurationMs,
                MathHelper.LinearFloatInterpolationDelegate);
            return new ParallelInterval(sound, animateText, animbar, animateMarker);
        }
    }
}
