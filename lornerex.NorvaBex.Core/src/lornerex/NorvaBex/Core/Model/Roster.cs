using System;
using System.Collections.Generic;
using lornerex.NorvaBex.Core.Model.Work;
using lornerex.NorvaBex.PlugIn;

namespace lornerex.NorvaBex.Core.Model
{
    /// <summary>The data one evaluation runs on: the activity records and one roster per plug-in.</summary>
    public class DataDuty
    {
        public List<ITacho> TachoRecords { get; } = new List<ITacho>();
        public List<Roster> Rosters { get; } = new List<Roster>();
        public Deadlines Deadlines { get; } = new Deadlines();
    }

    /// <summary>What one plug-in builds and finds on the data: activities, days, weeks, alerts.</summary>
    public class Roster
    {
        public PlugInCore PlugIn { get; }
        public ActivityList Activities { get; } = new ActivityList();
        public List<cCompleteDay> Days { get; } = new List<cCompleteDay>();
        public WeekList Weeks { get; } = new WeekList();
        public WorkData WorkData { get; } = new WorkData();
        public CompensationPlan Plan { get; } = new CompensationPlan();
        public AlertList Alerts { get; } = new AlertList();
        public IntervalList Breaks { get; } = new IntervalList();
        public IntervalList Night { get; } = new IntervalList();

        public Roster(PlugInCore plugIn)
        {
            PlugIn = plugIn;
        }
    }

    /// <summary>A calendar week, Monday 00:00 to the next Monday.</summary>
    public class Week : ISpan
    {
        public DateTime Start { get; }
        public DateTime End => Start.AddDays(7d);

        public Week(DateTime start)
        {
            Start = start;
        }
    }

    public class WeekList : List<Week>
    {
        public Week Previous(Week week)
        {
            int index = IndexOf(week);
            return index > 0 ? this[index - 1] : null;
        }
    }

    /// <summary>Whether a day is exempt from the daily rest rules.</summary>
    public class Exemption
    {
        public bool Applies { get; set; }
    }

    /// <summary>
    /// One working day: from its first work to the end of its daily rest. Rest is the main rest
    /// span; RestDuration counts all pieces of a split rest.
    /// </summary>
    public class cCompleteDay : ISpan
    {
        public Roster Roster { get; }
        public DateTime Start { get; set; }
        public DateTime End { get; set; }
        public DateTime WorkEnd { get; set; }
        public bool IsWeeklyRest { get; set; }
        public bool IsCopied { get; set; }
        public Exemption Exemption { get; } = new Exemption();
        public Duty Rest { get; set; } = new Duty();
        public double RestDuration { get; set; }
        public DateTime RestStart => Rest.From;

        public cCompleteDay(Roster roster, DateTime start)
        {
            Roster = roster;
            Start = start;
            End = start;
            WorkEnd = start;
        }

        public void ApplyRest(RestWindow window)
        {
            Tacho main = window.LastRest;
            if (main == null)
            {
                return;
            }
            Rest = new Duty(main.Start, main.End);
            RestDuration = window.TotalRest;
            WorkEnd = main.Start;
        }
    }

    /// <summary>
    /// The rests after a first activity: within a number of hours from its start, or with no
    /// limit the first one long enough. Only rests of at least the minimum count.
    /// </summary>
    public class RestWindow
    {
        private readonly List<Tacho> rests = new List<Tacho>();
        private List<Tacho> chosen;
        private double mainMinimum;

        public RestWindow(ITacho first, int hours, double minimum)
        {
            Tacho start = (Tacho)first;
            DateTime limit = start.Start.AddHours(hours);
            for (Tacho item = start; item != null && item.Start < limit; item = (Tacho)item.Next)
            {
                if (item.IsRest && item.Duration >= minimum)
                {
                    rests.Add(item);
                }
            }
            chosen = rests;
        }

        public RestWindow(ITacho first, double minimum)
        {
            for (Tacho item = (Tacho)first; item != null; item = (Tacho)item.Next)
            {
                // With no rest long enough the last record closes the window.
                if ((item.IsRest && item.Duration >= minimum) || item.Next == null)
                {
                    rests.Add(item);
                    break;
                }
            }
            chosen = rests;
        }

        public bool IsEmpty => chosen.Count == 0;

        public Tacho LastRest => chosen.Count == 0 ? null : chosen[chosen.Count - 1];

        public double LongestRest
        {
            get
            {
                double longest = 0d;
                foreach (Tacho item in chosen)
                {
                    longest = Math.Max(longest, item.Duration);
                }
                return longest;
            }
        }

        public double TotalRest
        {
            get
            {
                double sum = 0d;
                foreach (Tacho item in chosen)
                {
                    sum += item.Duration;
                }
                return sum;
            }
        }

        public void SetMainRestMinimum(double minimum)
        {
            mainMinimum = minimum;
        }

        /// <summary>
        /// Keeps the longest rest that reaches the main minimum as the main (last) rest, with up to
        /// count - 1 rests before it.
        /// </summary>
        public void SetRestCount(int count)
        {
            int main = -1;
            for (int i = 0; i < rests.Count; i++)
            {
                if (rests[i].Duration >= mainMinimum && (main < 0 || rests[i].Duration > rests[main].Duration))
                {
                    main = i;
                }
            }
            chosen = new List<Tacho>();
            if (main < 0)
            {
                return;
            }
            for (int i = Math.Max(0, main - count + 1); i <= main; i++)
            {
                chosen.Add(rests[i]);
            }
        }
    }

    public static class DailyRest
    {
        /// <summary>The longest single rest inside from..to, in minutes.</summary>
        public static double Longest(Roster R, DateTime from, DateTime to)
        {
            double longest = 0d;
            foreach (Tacho item in R.Activities.Items)
            {
                if (!item.IsRest)
                {
                    continue;
                }
                DateTime s = item.Start > from ? item.Start : from;
                DateTime e = item.End < to ? item.End : to;
                if (e > s)
                {
                    longest = Math.Max(longest, (e - s).TotalMinutes);
                }
            }
            return longest;
        }
    }

    public static class AverageWork
    {
        /// <summary>
        /// Each run of weeks consecutive weeks whose weekly average of the named activities is over
        /// the limit, with that average.
        /// </summary>
        public static IEnumerable<(DateTime, DateTime, double)> Exceeded(Roster R, int weeks, double limit, String[] names)
        {
            for (int i = 0; i + weeks <= R.Weeks.Count; i++)
            {
                DateTime from = R.Weeks[i].Start;
                DateTime to = R.Weeks[i + weeks - 1].End;
                double average = R.Activities.Sum(from, to, names, null) / weeks;
                if (average > limit)
                {
                    yield return (from, to, average);
                }
            }
        }
    }
}
