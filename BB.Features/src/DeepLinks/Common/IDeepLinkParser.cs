/*
 * Declares a Try-style parser that turns a string-keyed dictionary into a DeepLinkInfoBase, with
 * the bool reporting success.
 */
using System.Collections.Generic;

namespace BB.Features.DeepLinks.Common
{
    public interface IDeepLinkParser
    {
        bool TryParse(IReadOnlyDictionary<string, string> data, out DeepLinkInfoBase result);
    }
}
