/*
 * Error context carrying an error string and two descriptions on top of the domain base;
 * DomainMessage prefixes Error with "error:", so Error "DeliveryErrorReason.Unknown" yields
 * "error:DeliveryErrorReason.Unknown".
 */
using BB.Features.ErrorHandling.ErrorReporter;

namespace BB.Features.Ixtalor
{
    public class IxtalorErrorContext : IxtalorErrorContextBase
    {
        public readonly string Error;
        public readonly string ErrorDescription1;
        public readonly string ErrorDescription2;

        public IxtalorErrorContext(string error, string errorDescription1, string errorDescription2)
        {
            this.Error = error;
            this.ErrorDescription1 = errorDescription1;
            this.ErrorDescription2 = errorDescription2;
        }

        public override string DomainMessage => $"error:{this.Error}";
    }
}
