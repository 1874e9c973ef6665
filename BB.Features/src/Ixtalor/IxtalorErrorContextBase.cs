/*
 * Base error context for the Ixtalor domain: reports DomainCode.Ixtalor and an empty
 * DomainMessage, and sets ClientSdkVersion to a constant string at construction.
 */
using BB.Features.ErrorHandling.ErrorReporter;

namespace BB.Features.Ixtalor
{
    public class IxtalorErrorContextBase : ErrorContextBase
    {        
        public readonly string ClientSdkVersion;

        public IxtalorErrorContextBase()
        {
            this.ClientSdkVersion = "2.6.1";
        }

        public override DomainCode DomainCode => DomainCode.Ixtalor;

        public override string DomainMessage => string.Empty;
    }
}
