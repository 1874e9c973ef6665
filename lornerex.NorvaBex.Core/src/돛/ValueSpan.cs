/*
 * Defines small holders for evaluation: a labelled time span carrying a start reading and an end
 * reading, and a week that may hold its weekly rest. It also defines a list that steps between
 * weeks in their stored order.
 */
namespace 돛
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    internal class ValueSpan
    {
        public DateTime From = DateTime.MinValue;
        public DateTime To = DateTime.MinValue;
        public long StartValue = 0;
        public long EndValue = 0;
        public string Label = string.Empty;

        public ValueSpan(DateTime from, DateTime to, string label, long startValue, long endValue)
        {
            From = from;
            To = to;
            StartValue = startValue;
            EndValue = endValue;
            Label = label;
        }

        /// <summary>
        /// Subtracts the start reading from the end reading, so 1200 and 1500 give 300. The result
        /// is negative when EndValue is smaller.
        /// </summary>
        public long Difference
        {
            get
            {
                return EndValue - StartValue;
            }
        }

        public ValueSpan Clone()
        {
            return new ValueSpan(From, To, Label, StartValue, EndValue);
        }
    }

    internal class ValueSpanList : List<ValueSpan>
    {
    }

    internal class Week
    {
        public DateTime Start { get; set; } = DateTime.MinValue;

        public DateTime End { get; set; } = DateTime.MinValue;

        public Week(DateTime start)
        {
            this.Start = start;
            // Sets End to exactly seven days after Start.
            this.End = start.AddDays(7);
        }

        public int WeekNumber
        {
            get
            {
                // Numbers the week by the day before End, which is the week's last day.
                return lornerex.App.Tools.bbDateTime.WeekOfTheYear(this.End.AddDays(-1));
            }
        }

        public bool IsMarked { get; set; }

        public bool IsProcessed { get; set; }

        public global::돖.RestPeriod WeeklyRest { get; set; } = null;

        public override string ToString()
        {
            // Takes the year from End minus four days, which is three days after Start. A week
            // spanning a year boundary is therefore labelled by the year holding that day, joined
            // to the week number.
            return $"{this.End.AddDays(-4).Year}{d.hb.뎾()}{this.WeekNumber}";
        }
    }

    internal class WeekList : List<Week>
    {
        public Week GetPrevious(Week week)
        {
            // Week defines no Equals, so IndexOf matches by reference. The first week, or a week
            // not in the list, gives null.
            int index = IndexOf(week);
            if (index > 0) return this[index - 1];
            else return null;
        }

        public Week GetNext(Week week)
        {
            int index = IndexOf(week);
            // The last week gives null.
            if (index < (Count - 1)) return this[index + 1];
            else return null;
        }

        public Week FirstWeek
        {
            get
            {
                if (Count > 0) return this[0];
                return null;
            }
        }

        public Week LastWeek
        {
            get
            {
                if (Count > 0) return this[Count - 1];
                return null;
            }
        }

        /// <summary>
        /// Matches WeeklyRest by reference and returns the first week that matches, or null.
        /// </summary>
        public Week FindByRest(global::돖.RestPeriod rest)
        {
            foreach (Week week in this)
            {
                if (week.WeeklyRest == rest) return week;
            }
            return null;
        }
    }
}
