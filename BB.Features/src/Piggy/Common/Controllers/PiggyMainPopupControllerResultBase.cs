/*
 * Abstract base shared by the main popup controller's results, passing the owning controller up.
 */
using BB.Controllers;

namespace BB.Features.Piggy.Common.Controllers
{
    internal abstract class PiggyMainPopupControllerResultBase : ControllerResultBase
    {
        protected PiggyMainPopupControllerResultBase(ControllerBase controller)
            : base(controller)
        {
        }
    }
}
