/*
 * Keeps per-id tooltip show counts in memory. Reading or resetting an id creates a zero entry the
 * first time, so an unknown id reports 0 instead of throwing.
 */
using System.Collections.Generic;

namespace BB.Features.Chef.Infrastructure
{
    public class ChefTooltipsShowsCounter
    {
        private readonly Dictionary<string, int> _tooltipsCountShows;

        public ChefTooltipsShowsCounter()
        {
            _tooltipsCountShows = new Dictionary<string, int>();
        }

        public int GetCount(string id)
        {
            // Reading has a side effect: it adds the id's entry. A null id throws from the
            // dictionary lookup.
            InitializeValueIfNeeded(id);

            return _tooltipsCountShows[id];
        }

        public void ResetCounts(string id)
        {
            InitializeValueIfNeeded(id);

            _tooltipsCountShows[id] = 0;
        }

        private void InitializeValueIfNeeded(string id)
        {
            if (!_tooltipsCountShows.ContainsKey(id))
            {
                _tooltipsCountShows.Add(id, 0);
            }
        }
    }
}
