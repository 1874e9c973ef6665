/*
 * Error-context types for the daily wheel: the base reports the DailyWheel domain code with a
 * fixed message, and the purchase subclass adds the wheel id, which may be null, and the payment
 * flow status.
 */
using BB.Features.ErrorHandling.ErrorReporter;

namespace BB.Features.DailyWheel.ErrorHandling
{
    internal class DailyWheelErrorContext : ErrorContextBase
    {
        public override DomainCode DomainCode => DomainCode.DailyWheel;
        public override string DomainMessage => "Daily wheel error.";
    }

    internal class PurchaseDailyWheelErrorContext : DailyWheelErrorContext
    {
        public readonly int? wheelId;
        public readonly string paymentFlowStatus;

        public PurchaseDailyWheelErrorContext(int? wheelId, string paymentFlowStatus)
        {
            this.wheelId = wheelId;
            this.paymentFlowStatus = paymentFlowStatus;
        }
    }
}
