/*
 * Supplies no extra request headers; every call yields an empty sequence.
 */
using System.Collections.Generic;

namespace BB.Features.Communication
{
    public class EmptyCustomHeadersProvider : ICustomHeadersProvider
    {
        public IEnumerable<KeyValuePair<string, string>> GetHeaders() => System.Linq.Enumerable.Empty<KeyValuePair<string, string>>();
    }
}
