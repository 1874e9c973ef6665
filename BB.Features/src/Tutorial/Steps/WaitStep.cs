/*
 * Waits for a fixed time span timed by the overlay scene's frame pulse. It works only with the
 * base context interface.
 */
using System;
using System.Threading.Tasks;
using BB.MonosyneExt.Utils;
using Monosyne;

namespace BB.Features.Tutorial.Steps
{
    public class WaitStep : AbstractTutorialStep<ITutorialStepsContext>
    {
        private readonly TimeSpan _timeSpan;

        public WaitStep(TutorialStepId id, TimeSpan timeSpan) : base(id)
        {
            _timeSpan = timeSpan;
        }

        public override async Task ExecuteAsync(ITutorialStepsContext context)
        {
            await GameTimer.Wait(_timeSpan, context.OverlayScene.GetFramePulse());
        }
    }
}
