/*
 * Result telling the caller to rebuild the main popup after a data update requests
 * reinitialization.
 */
using BB.Controllers;

namespace BB.Features.Piggy.Common.Controllers
{
    internal class PiggyMainPopupReopenResult : PiggyMainPopupControllerResultBase
    {
        public PiggyMainPopupReopenResult(ControllerBase controller)
            : base(controller)
        {
        }
    }
}
