/*
 * Gives each StoreTab a fixed string through a lookup table built with nameof, so each string
 * matches its enum member name.
 */
using System.Collections.Generic;

namespace BB.Features.Store.Models
{
    public static class StoreTabExtensions
    {
        /// <summary>
        /// Only the five mapped values are accepted. Any other StoreTab value makes the indexer
        /// throw KeyNotFoundException.
        /// </summary>
        public static string ToReliableString(this StoreTab tab)
        {
            return _tabNameMap[tab];
        }

        private static IReadOnlyDictionary<StoreTab, string> _tabNameMap = new Dictionary<StoreTab, string>
        {
            { StoreTab.Undefined, nameof(StoreTab.Undefined) },
            { StoreTab.Credits, nameof(StoreTab.Credits) },
            { StoreTab.Coins, nameof(StoreTab.Coins) },
            { StoreTab.PowerUps, nameof(StoreTab.PowerUps) },
            { StoreTab.Boosts, nameof(StoreTab.Boosts) },
        };
    }
}
