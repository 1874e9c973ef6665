using System.Collections.Generic;
using System.Linq;
using BB.Utils;

namespace BB.Features.FtueRound.Models
{
    /// <summary>
    /// Counts occurrences of named events so that analytics actions can be sent when an event
    /// reaches a chosen iteration.
    /// </summary>
    public class FtueAnalytics
    {
        private readonly Dictionary<string, FtueUiAction[]> _actions;
        private readonly Dictionary<string, int> _iterations;

        public FtueAnalytics(Dictionary<string, FtueUiAction[]> actions)
        {
            _actions = actions;

            _iterations = new Dictionary<string, int>();

            // Every configured event name starts with a count of zero, so later indexing into the
            // counts by a configured name cannot miss.
            _actions.Keys.ForEach(k => _iterations.Add(k, 0));
        }


        public bool IsRequiredForEvent(FtueEvent e)
        {
            return _actions.ContainsKey(e.Name);
        }

        /// <summary>
        /// Picks the first action for this event whose send condition matches the current count.
        /// Returns false for an unconfigured event or when no action fits the count.
        /// </summary>
        public bool TryGetAction(FtueEvent e, out FtueUiAction action)
        {
            action = default(FtueUiAction);

            if (IsRequiredForEvent(e))
            {
                action = _actions[e.Name]
                    .FirstOrDefault(t => t.IsTimeToSend(_iterations[e.Name]));
            }

            return action != null;
        }

        /// <summary>
        /// We count events to define time to send some signals.
        /// e.g. count how many times an event appeared
        /// and on the 5th time we decide to send a signal with analytics data.
        /// </summary>
        public bool CountEvent(FtueEvent e)
        {
            // Only configured events are counted. Returns false for any other event and leaves all
            // counts unchanged.
            if (IsRequiredForEvent(e))
            {
                _iterations[e.Name]++;
                return true;
            }

            return false;
        }
    }
}
