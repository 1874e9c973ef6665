/*
 * Behaviour strategy payload: an asset name and integer counts keyed by tab.
 */
using System.Collections.ObjectModel;

namespace BB.Features.Store.Communication.Dtos
{
    public class BehaviourStrategyDto
    {
        public string asset;

        public ReadOnlyDictionary<int, int> counts_per_tab;
    }
}
