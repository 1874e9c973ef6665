/*
 * Supplies an enumerable of extra resource path strings for joker views.
 */
using System.Collections.Generic;

namespace BB.Features.Joker.Views
{
    interface IJokerAdditionalResourcePathsProvider
    {
        IEnumerable<string> GetResourcePaths();
    }
}
