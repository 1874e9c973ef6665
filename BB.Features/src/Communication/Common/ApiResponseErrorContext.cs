/*
 * Error context that tags an API failure with the Networking domain and keeps the request URI and
 * error description.
 */
using BB.Features.ErrorHandling.ErrorReporter;

namespace BB.Features.Communication.Common
{
    public class ApiResponseErrorContext : ErrorContextBase
    {
        public readonly string Uri;
        public readonly string ErrorDescription;
        public ApiResponseErrorContext(string uri, string errorDescription)
        {
            Uri = uri;
            ErrorDescription = errorDescription;
        }
        public override DomainCode DomainCode { get; } = DomainCode.Networking;

        /// <summary>
        /// Only the URI appears here, e.g. "uri:/x"; ErrorDescription is not included.
        /// </summary>
        public override string DomainMessage
        {
            get
            {
                return "uri:" + Uri;
            }
        }

    }
}
