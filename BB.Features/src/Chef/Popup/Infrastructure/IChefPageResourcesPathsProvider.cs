/*
 * Yields the resource paths associated with a given chef page.
 */
using System.Collections.Generic;
using BB.Features.Chef.Popup.Common;

namespace BB.Features.Chef.Popup.Infrastructure
{
    internal interface IChefPageResourcesPathsProvider
    {
        IEnumerable<string> GetPaths(ChefPage page);
    }
}
