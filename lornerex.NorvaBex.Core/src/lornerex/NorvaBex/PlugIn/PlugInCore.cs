/*
 * Sets up the frame every legal plug-in runs in: a PlugInCore subclass supplies its rules through
 * virtual steps, and Evaluate drives those steps over one new Roster that holds the activities,
 * days, weeks, nights, week intervals, rest plan and alerts. Data flows from DataDuty.TachoRecords
 * into R.Activities, from there into days through NextDay, weeks by calendar and nights through
 * NightPeriod, and each analysis step reads these and adds findings through addEvent. AlertList
 * lets callers pick findings by type and start. BreakEvaluator is a separate helper that takes the
 * plug-in, roster and day from its caller and writes break pieces into a list the caller owns.
 */
using System;
using System.Collections.Generic;
using lornerex.App.Localization;
using lornerex.NorvaBex.Core.Model;
using lornerex.NorvaBex.Core.Model.Work;

namespace lornerex.NorvaBex.PlugIn
{
    /// <summary>The jobs a legal plug-in carries out; Code names them.</summary>
    public abstract class Jobs
    {
        /// <summary>
        /// Uses the runtime type, so every subclass that does not override Code reports its own
        /// class name, without namespace.
        /// </summary>
        public virtual String Code => GetType().Name;
    }

    /// <summary>A finding of a legal plug-in.</summary>
    public abstract class Alert : ISpan
    {
        public enum eTopic { Break, DailyDriving, DailyRest, DailyWork, NightWork, PeriodDriving, PeriodRest, PeriodWork, WeeklyRest }
        public enum eGrade { Low, Medium, High }
        public enum eKind { Notice, Violation }

        public DateTime Start { get; set; }
        public DateTime End { get; set; }
        public List<bbLocParam> Args { get; } = new List<bbLocParam>();
        public List<Alert> Related { get; } = new List<Alert>();

        /// <summary>
        /// These citation members default to null, so a subclass that does not override them gives
        /// null for every citation field and readers have to allow for that.
        /// </summary>
        public virtual String LawName => null;
        public virtual String Source => null;
        public virtual String AuthorName => null;
        public virtual String Article => null;
        public virtual String Paragraph => null;
        public virtual String Letter => null;
        /// <summary>
        /// Each concrete finding has to fix its topic, message, grade and kind; there is no default
        /// for these.
        /// </summary>
        public abstract eTopic Topic { get; }
        public abstract bbLoc Message { get; }
        public abstract eGrade Grade { get; }
        public abstract eKind Kind { get; }
    }

    public class AlertList : List<Alert>
    {
        /// <summary>The alerts of the given type that start inside from..to.</summary>
        public AlertList Find(DateTime from, DateTime to, Type type)
        {
            // A new list is always returned, empty when nothing matches; the list Find is called
            // on is left unchanged.
            AlertList list = new AlertList();
            foreach (Alert alert in this)
            {
                // The type test accepts subclasses, and the window is half-open on Start only: an
                // alert starting exactly at to is left out, one starting at from is kept, and one
                // starting before from is skipped even if it runs into the window.
                if (type.IsInstanceOfType(alert) && alert.Start >= from && alert.Start < to)
                {
                    list.Add(alert);
                }
            }
            return list;
        }
    }

    /// <summary>
    /// Base of a legal plug-in. Evaluate builds a roster from the data and runs the steps in order:
    /// activities, days, each day's rest and work, weeks, weekly rests, periods (where owed rest is
    /// settled).
    /// </summary>
    public abstract class PlugInCore
    {
        public abstract String Author { get; }
        public abstract String Company { get; }
        public abstract String Name { get; }
        public abstract Jobs Jobs { get; }

        public AlertList Evaluate(DataDuty _d)
        {
            // Each call makes a fresh Roster and appends it to _d.Rosters, so evaluating the same
            // data twice leaves two rosters there.
            Roster R = new Roster(this);
            _d.Rosters.Add(R);
            // Activities have to be filled first, because days, weeks and nights all read
            // R.Activities.
            PrepareActivities(_d, R);
            BuildDays(_d, R);
            // Weeks and nights are built from the activity span alone, by private steps that
            // plug-ins cannot override.
            BuildWeeks(R);
            BuildNight(R);
            foreach (cCompleteDay day in R.Days)
            {
                // For each day the rest step, which by default calls CollectSurplus, runs before
                // AnalyseDay.
                AnalyseDayRest(_d, R, day);
                AnalyseDay(_d, R, day);
            }
            // AnalyseWeeks fills R.WorkData.WeekIntervals, which the next loop walks, so it must
            // run before that loop.
            AnalyseWeeks(_d, R);
            foreach (WeekInterval week in R.WorkData.WeekIntervals)
            {
                AnalyseWeekRest(_d, R, week);
            }
            foreach (Week week in R.Weeks)
            {
                AnalyseWeek(_d, R, week);
            }
            // Periods come last: Settle runs there only after every day and week step is done.
            AnalysePeriods(_d, R);
            return R.Alerts;
        }

        protected virtual void PrepareActivities(DataDuty _d, Roster R)
        {
            // Cleared first, so a second call on the same roster does not double the activities.
            R.Activities.Clear();
            foreach (ITacho item in _d.TachoRecords)
            {
                // The cast throws InvalidCastException if a record is not a Tacho.
                R.Activities.Add((Tacho)item);
            }
            // Finish runs once, after every item has been added.
            R.Activities.Finish(false);
        }

        /// <summary>The first activity that is not rest at or after from.</summary>
        protected ITacho FirstWork(DataDuty _d, Roster R, DateTime from)
        {
            foreach (Tacho item in R.Activities.Items)
            {
                // Walks Items in stored order and returns the first match, passing over rest items
                // and items of zero or negative duration; the method returns null when none
                // qualifies.
                if (item.Start >= from && !item.IsRest && item.Duration > 0d)
                {
                    return item;
                }
            }
            return null;
        }

        public virtual cCompleteDay NextDay(DataDuty _d, Roster R, DateTime from)
        {
            // The default ends day building at once: BuildDays gets null on its first call and
            // R.Days stays empty.
            return null;
        }

        public virtual void BuildDays(DataDuty _d, Roster R)
        {
            R.Days.Clear();
            DateTime from = ((ISpan)R.Activities).Start;
            // Each day found moves from to its End. The loop also stops when a day does not end
            // after from, so a NextDay that keeps returning the same day cannot loop forever; for
            // example, from 06:00 and a day ending at 06:00 stops the loop without adding that
            // day.
            for (cCompleteDay day = NextDay(_d, R, from); day != null && day.End > from; day = NextDay(_d, R, from))
            {
                R.Days.Add(day);
                from = day.End;
            }
        }

        private static void BuildWeeks(Roster R)
        {
            R.Weeks.Clear();
            // With no activities there is no span to cover, so no weeks are made.
            if (R.Activities.Items.Count == 0)
            {
                return;
            }
            DateTime start = ((ISpan)R.Activities).Start.Date;
            // Steps back to the Monday of that week. DayOfWeek counts Sunday as 0, so (n + 6) % 7
            // gives 6 for a Sunday, 0 for a Monday and 2 for a Wednesday.
            start = start.AddDays(-(((int)start.DayOfWeek + 6) % 7));
            // Adds seven-day weeks until one would start at or after the activities' End, so the
            // last week added covers that end.
            for (; start < ((ISpan)R.Activities).End; start = start.AddDays(7d))
            {
                R.Weeks.Add(new Week(start));
            }
        }

        private void BuildNight(Roster R)
        {
            R.Night.Clear();
            if (R.Activities.Items.Count == 0)
            {
                return;
            }
            // Runs from the first activity's date through the day after the last activity's date,
            // inclusive, so a night that belongs to the day after the data ends is also offered.
            for (DateTime t = ((ISpan)R.Activities).Start.Date; t <= ((ISpan)R.Activities).End.Date.AddDays(1d); t = t.AddDays(1d))
            {
                // Only days for which NightPeriod returns true add a night.
                if (NightPeriod(t, out DateTime from, out DateTime to))
                {
                    R.Night.Add(new Duty(from, to));
                }
            }
        }

        /// <summary>The night belonging to day t; false when the plug-in has no night rule.</summary>
        protected virtual bool NightPeriod(DateTime t, out DateTime from, out DateTime to)
        {
            from = t;
            to = t;
            // The base has no night rule, so R.Night stays empty unless a subclass overrides this.
            return false;
        }

        public virtual void AnalyseDayRest(DataDuty _d, Roster R, cCompleteDay day)
        {
            // An override that does not call the base method skips CollectSurplus.
            CollectSurplus(_d, R, day);
        }

        public virtual void CollectSurplus(DataDuty _d, Roster R, cCompleteDay day)
        {
        }

        public virtual void AnalyseDay(DataDuty _d, Roster R, cCompleteDay day)
        {
        }

        /// <summary>The weekly rest analysis: each day ending in a weekly rest gives a week interval.</summary>
        public virtual void AnalyseWeeks(DataDuty _d, Roster R)
        {
            foreach (cCompleteDay day in R.Days)
            {
                // Only days flagged IsWeeklyRest add an interval, in day order, built from that
                // day's Rest.
                if (day.IsWeeklyRest)
                {
                    R.WorkData.WeekIntervals.Add(new WeekInterval(day.Rest));
                }
            }
        }

        public virtual void AnalyseWeekRest(DataDuty _d, Roster R, WeekInterval week)
        {
        }

        public virtual void AnalyseWeek(DataDuty _d, Roster R, Week week)
        {
        }

        /// <summary>Settles the owed rest from the surplus and analyses each compensation.</summary>
        public virtual void AnalysePeriods(DataDuty _d, Roster R)
        {
            // Settle has to run before the loop, because Compensations is read only afterwards.
            R.Plan.Settle();
            foreach (Compensation compensation in R.Plan.Compensations)
            {
                AnalyseCompensation(_d, R, compensation);
            }
        }

        public virtual void AnalyseCompensation(DataDuty _d, Roster R, Compensation compensation)
        {
        }

        public void addEvent(DataDuty _d, Roster R, Alert alert)
        {
            // Appends to the roster's alert list, which Evaluate returns; nothing here checks for
            // duplicates.
            R.Alerts.Add(alert);
        }
    }

    /// <summary>A run of driving between valid breaks.</summary>
    public class Segment
    {
        public ITacho First { get; set; }
        public ITacho Last { get; set; }
        /// <summary>
        /// Minutes summed from DrivingIn over the segment's non-break items.
        /// </summary>
        public double Driving { get; set; }
        public IntervalList Breaks { get; } = new IntervalList();
    }

    /// <summary>
    /// Walks a day's activities in segments of driving and checks that each is ended by a valid
    /// break; the rule itself comes from the plug-in's overrides.
    /// </summary>
    public abstract class BreakEvaluator
    {
        protected abstract bool IsBreakActivity(String name, bool strict);
        protected abstract double DrivingIn(Roster R, Segment segment, ITacho item, out bool exceeded);
        /// <summary>
        /// Returns the minutes of the break that count. satisfied means the segment's break rule is
        /// met; reset means the segment starts over without its pieces being copied out.
        /// </summary>
        protected abstract double BreakCredit(Segment segment, double duration, bool isRest, out bool satisfied, out bool reset);
        protected abstract void TrimBreaks(IntervalList breaks);
        protected abstract void Report(DataDuty _d, PlugInCore plugIn, Roster R, Segment segment);

        public void Evaluate(DataDuty _d, PlugInCore plugIn, Roster R, IntervalList breaks, cCompleteDay day, bool strict)
        {
            // Only one segment is open at a time. A segment still open when the activities run out
            // is neither reported nor copied into breaks.
            Segment segment = new Segment();
            foreach (Tacho item in R.Activities.Items)
            {
                // Items that touch the day only at an edge are skipped, because the tests use <=
                // and >=; the window closes at day.WorkEnd, not at the day's End.
                if (item.End <= day.Start || item.Start >= day.WorkEnd)
                {
                    continue;
                }
                // First is set only once per segment, while Last moves with every item, break
                // items included.
                segment.First ??= item;
                segment.Last = item;
                if (IsBreakActivity(item.Name, strict))
                {
                    double credit = BreakCredit(segment, item.Duration, item.IsRest, out bool satisfied, out bool reset);
                    if (credit > 0d)
                    {
                        // A piece starts at the break's start and lasts the smaller of the credit
                        // and the real length: a credit of 45 on a 30-minute break gives a
                        // 30-minute piece.
                        segment.Breaks.Add(new BreakItem(item.Start, item.Start.AddMinutes(Math.Min(credit, item.Duration))));
                    }
                    if (satisfied)
                    {
                        // Pieces are trimmed first and only then copied out with IsValid set.
                        TrimBreaks(segment.Breaks);
                        foreach (Duty piece in segment.Breaks.Items)
                        {
                            breaks.Add(new BreakItem(piece.From, piece.To) { IsValid = true });
                        }
                    }
                    // Replacing the segment makes the next activity open a fresh one.
                    if (satisfied || reset)
                    {
                        segment = new Segment();
                    }
                    continue;
                }
                // Break items never add driving; only non-break items get this far.
                segment.Driving += DrivingIn(R, segment, item, out bool exceeded);
                if (exceeded)
                {
                    // Report sees the segment before it is replaced; its break pieces are then
                    // copied out without the valid flag.
                    Report(_d, plugIn, R, segment);
                    foreach (Duty piece in segment.Breaks.Items)
                    {
                        breaks.Add(new BreakItem(piece.From, piece.To));
                    }
                    segment = new Segment();
                }
            }
        }
    }
}
