/*
 * Picks the tip to show for a named event from the number of times that event has been counted.
 * TryGetTip returns the first tip whose iteration matches the event's current count, and
 * CountEvent moves that count on, so whether a lookup comes before or after counting decides which
 * tip is found. Tips that must wait go into a first-in, first-out queue.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Utils;

namespace BB.Features.FtueRound.Models
{
    public abstract class FtueTipBase
    {
        private readonly int? _iterationToShow;

        protected FtueTipBase(int? iterationToShow)
        {
            _iterationToShow = iterationToShow;
        }
        
        public bool ShouldBeShown(int iteration)
        {
            // No iteration means the tip matches every count; a value of 2 matches only when the
            // count is exactly 2.
            return !_iterationToShow.HasValue || (_iterationToShow.Value == iteration);
        }
    }
    
    public class FtueTips
    {
        private readonly Dictionary<string, FtueTipBase[]> _tips;
        private readonly Dictionary<string, int> _iterations;
        private readonly Queue<FtueTipBase> _delayedTips;

        public FtueTips(Dictionary<string, FtueTipBase[]> tips)
        {
            _tips = tips;
            _iterations = new Dictionary<string, int>();
            _delayedTips = new Queue<FtueTipBase>();
            // Every known event starts at count 0; events without tips get no counter.
            _tips.Keys.ForEach(k => _iterations.Add(k, 0));
        }

        public bool ContainTips(FtueEvent e)
        {
            return _tips.ContainsKey(e.Name);
        }
        
        public bool TryGetTip(FtueEvent e, out FtueTipBase tip)
        {
            tip = null;
            if (ContainTips(e))
            {
                // Array order matters: with tips for iteration 1 and for any iteration, the first
                // matching entry wins.
                tip = _tips[e.Name].FirstOrDefault(t => t.ShouldBeShown(_iterations[e.Name]));
            }
            return tip != null;
        }

        /// <summary>
        /// Returns false and counts nothing for events that have no tips.
        /// </summary>
        public bool CountEvent(FtueEvent e)
        {
            if (ContainTips(e))
            {
                ++_iterations[e.Name];
                return true;
            }
            return false;
        }

        public void AddDelayedTip(FtueTipBase tip)
        {
            _delayedTips.Enqueue(tip);
        }

        public bool TryDequeueDelayedTip(out FtueTipBase tip)
        {
            return _delayedTips.TryDequeue(out tip);
        }
    }
}
