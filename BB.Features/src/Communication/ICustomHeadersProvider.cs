/*
 * Yields extra request headers as pairs of name and value strings.
 */
using System.Collections.Generic;

namespace BB.Features.Communication
{
    public interface ICustomHeadersProvider
    {
        IEnumerable<KeyValuePair<string, string>> GetHeaders();
    }
}
