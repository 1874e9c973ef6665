/*
 * Adds a programmatic, time-based scroll to the bounceable scroll behaviour. SetParams records
 * which axes can scroll, because the content is larger than the viewport on that axis. Scroll then
 * animates the position along those axes only, driven by the frame pulse. At the end of the
 * animation it snaps to the exact target, reports that the scroll finished, and cancels the
 * remaining scroll motion.
 */
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Scene;

namespace BB.Bingo.RoomModules.BingoProgressive.PreRoundProgressWidget
{
    public class BingoProgressiveProgressScrollBehavior : BounceableScrollBehavior
    {
        private const float ScrollDurationMs = 150f;
        private const float DefaultDamping = 35f;
        
        private readonly IFramePulse _framePulse;

        private bool _hScrolled;
        private bool _vScrolled;

        private Animator _animator;

        public BingoProgressiveProgressScrollBehavior(IFramePulse framePulse) : base(framePulse)
        {
            _framePulse = framePulse;
        }

        public override void SetParams(in Size scrollSize, in Size contentSize)
        {
            base.SetParams(scrollSize, contentSize);
            // An axis counts as scrollable only when the content is strictly larger than the
            // viewport; for example, content width 1200 and viewport width 800 enable horizontal
            // scrolling only.
            _hScrolled = contentSize.Width > scrollSize.Width;
            _vScrolled = contentSize.Height > scrollSize.Height;
            // Damping is reset to the default every time the parameters are applied.
            Damping = DefaultDamping;
        }

        public void Scroll(Vector2D currentPosition, float offset, float scrollDurationMs = ScrollDurationMs)
        {
            // Ends any running animation before starting a new one, so two animations cannot both
            // move the position.
            _animator?.End();
            _animator = new Animator(_framePulse);

            // Interpolates from 0 to offset. The same offset is applied to every scrollable axis,
            // and a fixed axis keeps its starting coordinate.
            _animator.LinearInterpolation(scrollDurationMs, 0, offset, f =>
            {
                var to = new Vector2D(
                    _hScrolled ? currentPosition.X + f : currentPosition.X,
                    _vScrolled ? currentPosition.Y + f : currentPosition.Y);
                OnChangePosition(to);
            });
            _animator.Done += () =>
            {
                // The final position is set exactly rather than taken from the last interpolation
                // step. For example, starting at (100, 0) with an offset of 300 on a
                // horizontal-only map ends at (400, 0).
                var toX = _hScrolled ? offset : 0;
                var toY = _vScrolled ? offset : 0;
                OnChangePosition(currentPosition + new Vector2D(toX, toY));
                OnScrollFinished();
                Cancel();
            };
            _animator.Start();
        }
    }
}
