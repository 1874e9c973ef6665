/*
 * Raised when a login result has no exitCode entry; Query keeps every parsed parameter for
 * inspection.
 */
using System.Collections.Generic;

namespace OneConnect.Exceptions
{
    public class UnknownErrorException : OneConnectException
    {
        public readonly IReadOnlyDictionary<string, string> Query;
        public UnknownErrorException(IReadOnlyDictionary<string, string> query)
        {
            Query = query;
        }
    }
}
