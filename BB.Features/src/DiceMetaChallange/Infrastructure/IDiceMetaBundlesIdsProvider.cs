/*
 * Supplies extra bundle ids as an IEnumerable of strings.
 */
using System.Collections.Generic;

namespace BB.Features.DiceMetaChallange.Infrastructure
{
    internal interface IDiceMetaBundlesIdsProvider
    {
        IEnumerable<string> GetAdditionalBundleIds();
    }
}
