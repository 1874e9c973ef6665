/*
 * Builds the time intervals a driver report needs: work activities, documents and daily break
 * windows, each clipped to a requested UTC range. DriverActivityService either reads raw activity
 * intervals from the driver context or prefers evaluated activities inside regulation periods.
 * Where evaluated activities are used, any part of the range no period covers is filled from the
 * raw source. DriverDocumentService clips the driver's documents to the range. DriverBreakService
 * repeats a fixed local time-of-day window on each day, in the zone that applies on that day.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using lornerex.App.Tools;
using lornerex.NorvaBex.API;
using lornerex.NorvaBex.API.Interface;
using lornerex.NorvaBex.Database.Interface;
using RegulationPeriodService = lornerex.NorvaBex.Reports.Timeline.ReportRegulationPeriods;

namespace lornerex.NorvaBex.Reports.Data
{
    internal sealed class DriverActivityService
    {
        private readonly Driver _driver;
        private readonly RegulationPeriodService _periods;
        private readonly DriverContext _dc;
        private readonly ActivitySource _source;
        public DriverActivityService(Driver driver, RegulationPeriodService periods, DriverContext dc, ActivitySource source)
        {
            _driver = driver;
            _periods = periods;
            _dc = dc;
            _source = source;
        }

        /// <summary>
        /// Matches the regulation name case-insensitively and returns the first hit, or null when
        /// the driver has no evaluation or none matches.
        /// </summary>
        public DriverRegulationEvaluation GetEvaluation(string regulationName)
        {
            return _driver.Evaluation?.RegulationEvaluations.FirstOrDefault(r => string.Equals(r.Regulation.Name, regulationName, StringComparison.OrdinalIgnoreCase));
        }

        public List<ActivityInterval> GetActivities(DateTime from, DateTime to)
        {
            // Raw mode skips the regulation periods entirely and returns the context's intervals
            // unchanged.
            if (_source == ActivitySource.Raw) return _dc.BuildActivityIntervals(from, to);
            var result = new List<ActivityInterval>();
            var evaluations = new List<TimeInterval>();
            foreach (var p in _periods.GetPeriods(RegulationGroup.Driving, RegulationScope.InRegulation, from, to))
            {
                var evaluation = GetEvaluation(p.RegulationName);
                // A period whose regulation has no evaluation is not recorded as covered, so its
                // time is filled from raw data by the gap pass below.
                if (evaluation == null) continue;
                var f = p.From > from ? p.From : from;
                var t = p.To < to ? p.To : to;
                // The clamped period end serves both as the end of the last activity and as the
                // clip bound, so the final activity runs to the period edge.
                result.AddRange(ConvertCompleteActivities(evaluation.ActivitiesInternal.GetSortedActivities(), t, f, t, ActivitySource.Evaluation));
                evaluations.Add(new TimeInterval(f, t));
            }
            // Each part of [from, to] left uncovered by evaluated periods gets raw intervals; for
            // example, range 00:00–24:00 with one period 06:00–18:00 yields raw gaps 00:00–06:00
            // and 18:00–24:00.
            foreach (var gap in TimeTools.Subtract(new[] { new TimeInterval(from, to) }, evaluations))
                result.AddRange(_dc.BuildActivityIntervals(gap.From, gap.To));
            return result.OrderBy(x => x.From).ToList();
        }

        /// <summary>
        /// Turns a sorted list of activity change points into intervals: each activity lasts until
        /// the next one starts, and the last lasts until lastEnd. Each interval is then clipped to
        /// [from, to] and dropped if empty. For example, Driving at 08:00 and Rest at 10:00, with
        /// lastEnd 12:00 and range 09:00–12:00, give Driving 09:00–10:00 and Break 10:00–12:00.
        /// </summary>
        public static List<ActivityInterval> ConvertCompleteActivities(List<DriverActivityItem> activities, DateTime lastEnd, DateTime from, DateTime to, ActivitySource source)
        {
            var result = new List<ActivityInterval>();
            for (var i = 0; i < activities.Count; i++)
            {
                var start = (DateTime)activities[i].Time;
                var end = i < activities.Count - 1 ? (DateTime)activities[i + 1].Time : lastEnd;
                if (start < from) start = from;
                if (end > to) end = to;
                if (end <= start) continue;
                // An interrupted card state overrides the activity type and gives Unknown.
                var activity = activities[i].Activity.CardState == DriverActivityCardState.ActivityInterrupted ? WorkActivity.Unknown : ConvertActivity(activities[i].Activity.Type);
                result.Add(new ActivityInterval(start, end, activity, source));
            }
            return result;
        }

        /// <summary>
        /// Maps each pair of legal and illegal variants to the same category. Rest and all the
        /// multiple-team types map to Break, Vacation and Sick map to Rest, and any other type maps
        /// to Unknown.
        /// </summary>
        public static WorkActivity ConvertActivity(DriverActivityType type)
        {
            switch (type)
            {
                case DriverActivityType.Dynamic:
                case DriverActivityType.IllegalDynamic:
                    return WorkActivity.Driving;
                case DriverActivityType.Work:
                case DriverActivityType.IllegalWork:
                    return WorkActivity.OtherWork;
                case DriverActivityType.Standby:
                case DriverActivityType.IllegalStandby:
                    return WorkActivity.Availability;
                case DriverActivityType.Rest:
                case DriverActivityType.MultipleTeamRest:
                case DriverActivityType.MultipleTeamDriver:
                case DriverActivityType.MultipleTeam1st:
                case DriverActivityType.MultipleTeam2nd:
                    return WorkActivity.Break;
                case DriverActivityType.Vacation:
                case DriverActivityType.Sick:
                    return WorkActivity.Rest;
                default:
                    return WorkActivity.Unknown;
            }
        }
    }

    internal sealed class DriverDocumentService
    {
        private readonly Driver _driver;

        public DriverDocumentService(Driver driver)
        {
            _driver = driver;
        }

        public List<DocumentInterval> GetDocuments(DateTime from, DateTime to)
        {
            var result = new List<DocumentInterval>();
            // A null document list is treated as empty.
            foreach (var d in _driver.Documents ?? new List<DriverDocument>())
            {
                var f = d.TimeBegin > from ? d.TimeBegin : from;
                var t = d.TimeEnd < to ? d.TimeEnd : to;
                // Documents that do not overlap the range, or touch it only at one instant, are
                // dropped.
                if (t > f) result.Add(new DocumentInterval(f, t, d.Type));
            }
            return result.OrderBy(x => x.From).ToList();
        }
    }

    internal sealed class DriverBreakService
    {
        private readonly RegulationPeriodService _periods;
        private readonly TimeSpan _start;
        private readonly TimeSpan _end;
        public DriverBreakService(RegulationPeriodService periods, TimeSpan start, TimeSpan end)
        {
            _periods = periods;
            _start = start;
             _end = end;
        }

        /// <summary>
        /// Returns nothing for an empty range or when start equals end. When end is earlier than
        /// start, the window wraps past midnight, so 22:00–06:00 runs from 22:00 on day D to 06:00
        /// on day D+1.
        /// </summary>
        public List<TimeInterval> GetBreaks(DateTime from, DateTime to)
        {
            var result = new List<TimeInterval>();
            if (to <= from || _start == _end) return result;
            // The loop begins one local day before from, so a wrapping window that started the
            // previous evening still covers the start of the range.
            for (var date = TimeTools.LocalDate(from, _periods.GetZone(from)).AddDays(-1); date <= TimeTools.LocalDate(to, _periods.GetZone(to)); date = date.AddDays(1))
            {
                // The zone for each day is looked up at 12:00 UTC of that date, so one zone
                // applies to both ends of that day's window.
                var zone = _periods.GetZone(TimeTools.LocalToUtc(date.AddHours(12), TimeZoneInfo.Utc));
                var f = TimeTools.LocalToUtc(date + _start, zone);
                var t = TimeTools.LocalToUtc((_end > _start ? date : date.AddDays(1)) + _end, zone);
                result.Add(new TimeInterval(f, t));
            }
            // Clipping trims the first and last windows to the range and drops any that fall fully
            // outside it.
            return TimeTools.Clip(result, from, to);
        }
    }
}
