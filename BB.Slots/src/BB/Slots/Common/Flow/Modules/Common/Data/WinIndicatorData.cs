/*
 * An immutable win-indicator animation range with a goal, plus a merge that combines several
 * ranges into one.
 */
using System.Linq;

namespace BB.Slots.Common.Flow.Modules.Common.Data
{
    public class WinIndicatorData
    {
        public static readonly WinIndicatorData Empty = new WinIndicatorData(0, 0, 0);
        public readonly float AnimateFrom;
        public readonly float AnimateTo;
        public readonly float AnimateGoal;

        /// <summary>
        /// Empty (0, 0, 0) counts as achieved, because 0 &gt;= 0.
        /// </summary>
        public bool IsGoalAchieved => AnimateTo >= AnimateGoal;

        public WinIndicatorData(
            float animateFrom,
            float animateTo,
            float animateGoal)
        {
            AnimateFrom = animateFrom;
            AnimateTo = animateTo;
            AnimateGoal = animateGoal;
        }

        /// <summary>
        /// Entries are sorted by start. The result takes the lowest start, the end of the entry
        /// with the highest start, and the highest goal: (0,10,50) and (10,30,40) give (0,30,50).
        /// Passing no arguments makes First throw.
        /// </summary>
        public static WinIndicatorData Merge(params WinIndicatorData[] data)
        {
            var ordered = data.OrderBy(d => d.AnimateFrom);
            return new WinIndicatorData(
                ordered.First().AnimateFrom,
                ordered.Last().AnimateTo,
                ordered.Max(d => d.AnimateGoal));
        }
    }
}
