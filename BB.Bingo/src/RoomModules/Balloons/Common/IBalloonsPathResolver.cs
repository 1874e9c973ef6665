/*
 * Resolves non-null asset paths for the balloons module. These cover the config, the round
 * summary, the buy card indicator and the BFF over card selection views, route views by route
 * number and item views by skin name. It also lists non-null optional bundle ids.
 */
using System.Collections.Generic;
using JetBrains.Annotations;

namespace BB.Bingo.RoomModules.Balloons.Common
{
    internal interface IBalloonsPathResolver
    {
        [NotNull] [ItemNotNull]
        IReadOnlyCollection<string> GetOptionalBundleIds();
        
        [NotNull]
        string GetConfigPath();
        
        [NotNull]
        string GetRouteViewPath(int routeNumber);

        [NotNull]
        string GetItemViewPath(string skinName);
        
        [NotNull]
        string GetRoundSummaryViewPath();

        [NotNull]
        string GetBuyCardIndicatorPath();

        [NotNull]
        string GetBffOverCardSelectionViewPath();
    }
}
