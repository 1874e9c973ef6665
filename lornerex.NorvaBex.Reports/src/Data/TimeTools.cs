/*
 * Provides set operations on lists of UTC intervals, plus splitting of ranges into local calendar
 * days, weeks and months. Merge normalises its input, and Intersect, Subtract and Sum all call it
 * first, so their inputs may be unsorted or overlapping. The calendar splits share one private
 * generator that walks local dates and converts each boundary to UTC. LocalToUtc moves past
 * skipped local times, so that generator always produces a valid boundary.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace lornerex.NorvaBex.Reports.Data
{
    public static class TimeTools
    {
        /// <summary>
        /// Keeps the input order and does not merge; each interval is clamped, and those left empty
        /// are dropped.
        /// </summary>
        public static List<TimeInterval> Clip(this IEnumerable<TimeInterval> intervals, DateTime from, DateTime to)
        {
            var result = new List<TimeInterval>();
            foreach (var i in intervals)
            {
                var f = i.From > from ? i.From : from;
                var t = i.To < to ? i.To : to;
                if (t > f) result.Add(new TimeInterval(f, t));
            }
            return result;
        }

        /// <summary>
        /// Drops empty or inverted intervals, sorts by start, and joins intervals that overlap or
        /// touch; for example, [1,3], [3,5], [6,7] become [1,5], [6,7].
        /// </summary>
        public static List<TimeInterval> Merge(this IEnumerable<TimeInterval> intervals)
        {
            var sorted = intervals.Where(i => i.To > i.From).OrderBy(i => i.From).ToList();
            var result = new List<TimeInterval>();
            foreach (var i in sorted)
            {
                if (result.Count > 0 && i.From <= result[result.Count - 1].To)
                {
                    if (i.To > result[result.Count - 1].To)
                        result[result.Count - 1] = new TimeInterval(result[result.Count - 1].From, i.To);
                    continue;
                }
                result.Add(i);
            }
            return result;
        }

        public static List<TimeInterval> Intersect(this IEnumerable<TimeInterval> a, IEnumerable<TimeInterval> b)
        {
            var x = Merge(a);
            var y = Merge(b);
            var result = new List<TimeInterval>();
            int i = 0, j = 0;
            // A two-pointer sweep: the interval that ends first cannot meet anything later in the
            // other list, so its pointer advances. On equal ends, j advances.
            while (i < x.Count && j < y.Count)
            {
                var f = x[i].From > y[j].From ? x[i].From : y[j].From;
                var t = x[i].To < y[j].To ? x[i].To : y[j].To;
                if (t > f) result.Add(new TimeInterval(f, t));
                if (x[i].To < y[j].To) i++; else j++;
            }
            return result;
        }

        public static List<TimeInterval> Subtract(this IEnumerable<TimeInterval> a, IEnumerable<TimeInterval> b)
        {
            var cut = Merge(b);
            var result = new List<TimeInterval>();
            // For each merged source interval, the cursor moves past every cut that overlaps it.
            // For example, [0,10] minus [2,3] and [5,12] gives [0,2] and [3,5].
            foreach (var src in Merge(a))
            {
                var from = src.From;
                foreach (var c in cut)
                {
                    if (c.To <= from) continue;
                    // The cuts are sorted, so the first cut starting at or after the source end
                    // ends the scan.
                    if (c.From >= src.To) break;
                    if (c.From > from) result.Add(new TimeInterval(from, c.From));
                    if (c.To > from) from = c.To;
                }
                if (src.To > from) result.Add(new TimeInterval(from, src.To));
            }
            return result;
        }

        public static TimeSpan Sum(this IEnumerable<TimeInterval> intervals)
        {
            var sum = TimeSpan.Zero;
            // Overlapping intervals are merged first, so shared time is counted once.
            foreach (var i in Merge(intervals)) sum += i.Length;
            return sum;
        }

        public static TimeSpan SumOverlap(this IEnumerable<TimeInterval> intervals, IEnumerable<TimeInterval> windows)
        {
            return Sum(Intersect(intervals, windows));
        }

        /// <summary>
        /// Only boundaries strictly inside (from, to) are used, with duplicates removed and in
        /// order. With no boundaries, the result is the single piece [from, to], or nothing if to
        /// is not after from.
        /// </summary>
        public static List<TimeInterval> SplitBy(DateTime from, DateTime to, IEnumerable<DateTime> boundaries)
        {
            var result = new List<TimeInterval>();
            var i = from;
            foreach (var x in boundaries.Where(x => x > from && x < to).Distinct().OrderBy(x => x))
            {
                result.Add(new TimeInterval(i, x));
                i = x;
            }
            if (to > i) result.Add(new TimeInterval(i, to));
            return result;
        }

        public static List<TimeInterval> SplitDays(DateTime from, DateTime to, TimeZoneInfo zone)
        {
            // Every local date counts as a start, so each piece is one local day; this may differ
            // from 24 hours across a clock change.
            return Clip(size(from, to, zone, x => true, x => x.AddDays(1)), from, to);
        }

        public static List<TimeInterval> SplitWeeks(DateTime from, DateTime to, TimeZoneInfo zone)
        {
            return Clip(size(from, to, zone, x => x.DayOfWeek == DayOfWeek.Monday, x => x.AddDays(7)), from, to);
        }

        public static List<TimeInterval> SplitMonths(DateTime from, DateTime to, TimeZoneInfo zone)
        {
            return Clip(size(from, to, zone, x => x.Day == 1, x => x.AddMonths(1)), from, to);
        }

        /// <summary>
        /// Keeps the day pieces whose local start date passes the predicate.
        /// </summary>
        public static List<TimeInterval> DayWindows(DateTime from, DateTime to, TimeZoneInfo zone, Func<DateTime, bool> localDate)
        {
            var result = new List<TimeInterval>();
            foreach (var w in SplitDays(from, to, zone))
            {
                var local = TimeZoneInfo.ConvertTimeFromUtc(w.From, zone).Date;
                if (localDate(local)) result.Add(w);
            }
            return result;
        }

        public static DateTime LocalDate(this DateTime utc, TimeZoneInfo zone)
        {
            return TimeZoneInfo.ConvertTimeFromUtc(utc, zone).Date;
        }

        public static DateTime LocalToUtc(DateTime local, TimeZoneInfo zone)
        {
            // The kind is forced to Unspecified so the value is read as a time in the given zone.
            local = DateTime.SpecifyKind(local, DateTimeKind.Unspecified);
            // A local time skipped by a clock change is moved forward in 30-minute steps until it
            // is valid.
            while (zone.IsInvalidTime(local))
                local = local.AddMinutes(30);
            return TimeZoneInfo.ConvertTimeToUtc(local, zone);
        }

        private static List<TimeInterval> size(DateTime from, DateTime to, TimeZoneInfo zone, Func<DateTime, bool> isStart, Func<DateTime, DateTime> next)
        {
            var result = new List<TimeInterval>();
            if (to <= from) return result;
            var date = LocalDate(from, zone);
            // Steps back from the local date of from until the period's first day, such as a
            // Monday or the 1st, so the first period may begin before from.
            while (!isStart(date))
                date = date.AddDays(-1);
            var last = LocalDate(to, zone);
            // The period that starts on the local date of to is still produced, even if it only
            // touches to; the callers' Clip removes it when it is empty.
            while (date <= last)
            {
                var following = next(date);
                result.Add(new TimeInterval(LocalToUtc(date, zone), LocalToUtc(following, zone)));
                date = following;
            }
            return result;
        }
    }
}
