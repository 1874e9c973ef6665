/*
 * Carries the age gate's outcome, whether access was granted, together with the controller that
 * produced it.
 */
using BB.Controllers;

namespace BB.Features.AgeGate
{
    public class AgeGateResult : ControllerResultBase
    {
        public bool AccessGranted { get; }

        public AgeGateResult(ControllerBase controller, bool accessGranted) : base(controller)
        {
            AccessGranted = accessGranted;
        }
    }
}
