/*
 * Result type that adds nothing to its base and is built from the controller passed in.
 */
using BB.Controllers;

namespace BB.Features.Piggy.Common.Controllers
{
    internal class PiggyMainPopupCloseResult : PiggyMainPopupControllerResultBase
    {
        public PiggyMainPopupCloseResult(ControllerBase controller) : base(controller)
        {
        }
    }
}
