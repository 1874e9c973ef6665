/*
 * Adds an animated programmatic scroll to the bounceable scroll behavior. Scroll moves the
 * position by one offset over a fixed duration. The offset is applied only along the axes whose
 * content exceeds the viewport, as recorded by the last SetParams call.
 */
using Monosyne;
using Monosyne.MVC;
using Monosyne.Scene;
using BB.MonosyneExt.Utils;

namespace BB.Features.Quests.Common
{
    public class QuestScrollBehavior : BounceableScrollBehavior
    {
        private const float ScrollDuration = 150.0f;
        private readonly IFramePulse _framePulse;
        private bool _hScrolled;
        private bool _vScrolled;
        private Animator _animator;

        public QuestScrollBehavior(IFramePulse framePulse) : base(framePulse)
        {
            _framePulse = framePulse;
            Damping = 10.0f;
        }
        
        public override void SetParams(in Size scrollSize, in Size contentSize)
        {
            base.SetParams(scrollSize, contentSize);
            _hScrolled = contentSize.Width > scrollSize.Width;
            _vScrolled = contentSize.Height > scrollSize.Height;
        }

        public void Scroll(Vector2D currentPosition, float offset)
        {
            // Ends any running animation before starting another, so an earlier scroll stops
            // driving the position.
            _animator?.End();

            _animator = new Animator(_framePulse);
            _animator.LinearInterpolation(ScrollDuration, 0.0f, offset, f =>
            {
                var newPosition = new Vector2D(_hScrolled ? currentPosition.X + f : currentPosition.X,
                    _vScrolled ? currentPosition.Y + f : currentPosition.Y);
                OnChangePosition(newPosition);
            });
            // On completion the end position is set explicitly, then the scroll is reported
            // finished and Cancel is called. For example, a start of (0, 40) with offset 100 and
            // vertical scrolling only ends at (0, 140).
            _animator.Done +=
                () =>
                {
                    OnChangePosition(currentPosition + 
                                     new Vector2D(_hScrolled ? offset : 0.0f,
                                     _vScrolled ? offset : 0.0f));
                    OnScrollFinished();
                    Cancel();
                };
            _animator.Start();
        }
    }
}
