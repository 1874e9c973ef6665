/*
 * Result that hands triggering parameters back to the caller after a successful close or break
 * analytics report.
 */
using BB.Controllers;
using BB.Features.FeaturedSystem.Triggering;

namespace BB.Features.Piggy.Common.Controllers
{
    internal class PiggyMainPopupTriggerResult : PiggyMainPopupControllerResultBase
    {
        /// <summary>
        /// PiggyClosed after a close report, or PiggyPurchased after a break report.
        /// </summary>
        public readonly TriggeringParams TriggeringParams;

        public PiggyMainPopupTriggerResult(ControllerBase controller, TriggeringParams triggeringParams)
            : base(controller)
        {
            TriggeringParams = triggeringParams;
        }

    }
}
