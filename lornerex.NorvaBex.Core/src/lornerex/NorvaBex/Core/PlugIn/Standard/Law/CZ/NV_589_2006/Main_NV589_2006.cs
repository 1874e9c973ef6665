/*
 * Checks a roster's tachograph activities against the NV 589/2006 limits and raises the alerts
 * from Alert_PD.cs. createDay, through findDailyRest, splits the activity stream into days at the
 * rest that closes each one. ProcessDailyDriverExecutedWeek then walks those days to build week
 * intervals and to flag long stretches without weekly rest. The per-day and per-week analyses
 * check breaks, daily rest and driving totals. Shortened daily rest is recorded as a compensation
 * that AnalyseCompensation later reports if it is not settled. AnalyseWeek counts shortened-rest
 * alerts that are already stored in R.Alerts, so the day analysis must run before it for the same
 * week.
 */
using System;
using lornerex.App;
using lornerex.App.Localization;
using lornerex.NorvaBex.API.Localization;
using lornerex.NorvaBex.Core.Model;
using lornerex.NorvaBex.Core.Model.Work;
using lornerex.NorvaBex.PlugIn;

namespace lornerex.NorvaBex.Core.PlugIn.Standard.Law.CZ.NV_589_2006
{
    class Main_NV589_2006 : PlugInCore
    {
        public override String Author => Loc.cLoad.Core_Author;

        public override String Company => Loc.cLoad.Core_Publisher;

        public override String Name => (string)locMessages.n_589_MHD_norma;

        public override Jobs Jobs => new NV_589_2006_Jobs();

        /// <summary>
        /// Tries rest patterns in order and applies the first one found: a single rest of 660
        /// minutes or more, then up to three parts totalling 720 with a longest part of 480, then
        /// any window built with 420, and finally the two-argument window as a fallback. A single
        /// full rest is therefore always chosen before a split one. next is set to the record after
        /// the last rest applied, which is where the following day begins.
        /// </summary>
        private void findDailyRest(DataDuty _d, Roster R, cCompleteDay day, ITacho first, ref ITacho next)
        {
            RestWindow window = new RestWindow(first, 24, 10d);
            if (window.LongestRest >= 660d)
            {
                window.SetRestCount(1);
                day.ApplyRest(window);
                next = window.LastRest.Next;
                return;
            }

            window = new RestWindow(first, 24, 180d);
            window.SetMainRestMinimum(480d);
            window.SetRestCount(3);
            // Both conditions are needed: for example, parts of 500 and 200 minutes (700 in total)
            // are rejected even though the longest part is long enough.
            if (window.LongestRest >= 480d && window.TotalRest >= 720d)
            {
                day.ApplyRest(window);
                next = window.LastRest.Next;
                return;
            }

            window = new RestWindow(first, 24, 420d);
            if (!window.IsEmpty)
            {
                window.SetRestCount(1);
                day.ApplyRest(window);
                next = window.LastRest.Next;
                return;
            }

            window = new RestWindow(first, 420d);
            day.ApplyRest(window);
            next = window.LastRest.Next;
        }

        /// <summary>
        /// Returns null when FirstWork finds no work from the given time onward. That null is what
        /// ends day building through NextDay.
        /// </summary>
        public cCompleteDay createDay(DataDuty _d, Roster R, DateTime from)
        {
            ITacho first = FirstWork(_d, R, from);
            if (first == null)
            {
                return null;
            }

            cCompleteDay day = new cCompleteDay(R, ((Tacho)first).Start);
            day.IsWeeklyRest = false;
            ITacho next = null;
            findDailyRest(_d, R, day, first, ref next);
            if (next != null)
            {
                // The day ends where the next day's first record starts. With no next record, it
                // ends at the end of all activities.
                day.End = ((Tacho)next).Start;
            }
            else
            {
                day.End = ((ISpan)R.Activities).End;
            }
            return day;
        }

        public override cCompleteDay NextDay(DataDuty _d, Roster R, DateTime from)
        {
            return createDay(_d, R, from);
        }

        /// <summary>
        /// Only days that end in a weekly rest or a rest of 1440 minutes or more close a stretch.
        /// Other days pass through without effect.
        /// </summary>
        private void ProcessDailyDriverExecutedDuty(DataDuty _d, Roster R, cCompleteDay cm, DutyList dl)
        {
            if ((cm.IsWeeklyRest) || (cm.RestDuration >= 1440d))
            {
                // Measures the minutes from the start of the current stretch to this rest. More
                // than 8640 raises the missing-weekly-rest alert.
                double str = dl.continuousTime(cm.RestStart);
                if (str > 8640d)
                {
                    addEvent(_d, R, new PTydennyOdpocinekText(dl.Start, cm.RestStart, str));
                }

                if (cm.IsWeeklyRest)
                {
                    // A weekly rest counts as a 10080-minute interval from its start, while a long
                    // daily rest counts as exactly its own span.
                    R.WorkData.WeekIntervals.Add(new WeekInterval(cm.RestStart, cm.RestStart.AddMinutes(10080d)));
                }
                else
                {
                    R.WorkData.WeekIntervals.Add(new WeekInterval(cm.Rest));
                }

                // The next stretch starts at the day's end, so the following long rest is measured
                // from there.
                dl.start(cm.End, cm.RestDuration);
            }
        }

        private void ProcessDailyDriverExecutedWeek(DataDuty _d, Roster R)
        {
            if (R.Days.Count == 0)
            {
                return;
            }

            // Seeds the week list with a 135-hour interval that ends where the activities start,
            // so the first days have an interval before them.
            WeekInterval di = new WeekInterval(((ISpan)R.Activities).Start.AddHours(-135d),
                                               ((ISpan)R.Activities).Start);
            R.WorkData.WeekIntervals.Add(di);

            DutyList dl = new DutyList();
            // The first stretch starts at the first activity, so any days before a first long rest
            // are measured from there.
            dl.start(((ISpan)R.Activities).Start, 27000d);

            for (int i = 0; i < R.Days.Count; i++)
            {
                ProcessDailyDriverExecutedDuty(_d, R, R.Days[i], dl);
            }
        }

        public override void AnalyseWeeks(DataDuty _d, Roster R)
        {
            ProcessDailyDriverExecutedWeek(_d, R);
        }

        public override void AnalyseDayRest(DataDuty _d, Roster R, cCompleteDay day)
        {
            // A rest under 660 minutes without an exemption adds a compensation for the shortfall;
            // for example, 540 minutes of rest owes 120 minutes. The deadline comes from this
            // plug-in's job code and the day's end.
            if (!day.Exemption.Applies && day.RestDuration < 660d)
            {
                R.Plan.Compensations.Add(new Compensation(day.End, 1, 660d - day.RestDuration, _d.Deadlines.Due(Jobs.Code, day.End)));
            }
            base.AnalyseDayRest(_d, R, day);
        }

        public override void CollectSurplus(DataDuty _d, Roster R, cCompleteDay day)
        {
            // This changes From and To of the Duty that day.Rest returns, and then adds that Duty
            // as the surplus.
            Duty rest = day.Rest;
            if (day.IsWeeklyRest)
            {
                // For a weekly rest, the 7 days after the rest ends count as surplus.
                rest.From = rest.To;
                rest.To = rest.From.AddDays(7d);
                R.Plan.Surpluses.Add(rest);
                return;
            }
            if (rest.Duration > 660d)
            {
                // Only rest beyond the first 660 minutes is surplus; for example, a rest from
                // 20:00 to 09:00 (780 minutes) gives surplus from 07:00.
                rest.From = rest.From.AddMinutes(660d);
                R.Plan.Surpluses.Add(rest);
            }
        }

        public override void AnalyseWeekRest(DataDuty _d, Roster R, WeekInterval week)
        {
            // For week intervals longer than 1560 minutes (26 h), everything after the first 1560
            // minutes counts as surplus.
            if (week.Duration > 1560d)
            {
                Duty surplus = new Duty(week.From.AddMinutes(1560d), week.To);
                R.Plan.Surpluses.Add(surplus);
            }
        }

        public override void AnalyseDay(DataDuty _d, Roster R, cCompleteDay day)
        {
            BreakCheck breaks = new BreakCheck();
            // The break check runs for every day, including weekly-rest and exempted days. Only
            // the rest check below skips those days.
            breaks.Evaluate(_d, this, R, R.Breaks, day, false);

            if (!day.IsWeeklyRest && !day.Exemption.Applies)
            {
                DateTime to = day.Start.AddHours(24d);
                // Takes the longest rest in the 24 hours from the day start: under 540 minutes
                // raises the severe alert, and 540 up to 660 raises the shortened-rest notice.
                double rest = DailyRest.Longest(R, day.Start, to);
                if (rest < 540d)
                {
                    addEvent(_d, R, new POdpocinkuV9Text(day.Start, to, rest));
                }
                else if (rest < 660d)
                {
                    addEvent(_d, R, new POdpocinkuV11Text(day.Start, to, rest));
                }
            }

            // Driving is summed from the day start to WorkEnd, with the rest activity passed as
            // the separator.
            double driving = R.Activities.Sum(day.Start, day.WorkEnd, new string[] { Loc.cLoad.Act_Driving }, Loc.cLoad.Act_Rest);
            if (driving > 600d)
            {
                addEvent(_d, R, new POdpocinkuV10HTOText_CZ111_1994(day.Start, day.WorkEnd, driving));
            }
        }

        public override void AnalyseWeek(DataDuty _d, Roster R, Week week)
        {
            // Two-week driving needs a previous week, and three-week rest needs two, so the first
            // weeks of a roster skip these checks.
            Week previous = R.Weeks.Previous(week);
            if (previous != null)
            {
                double driving = R.Activities.Sum(previous.Start, week.End, new string[] { Loc.cLoad.Act_Driving }, Loc.cLoad.Act_Rest);
                if (driving > 6000d)
                {
                    addEvent(_d, R, new POdpocinkuV100HTOText(previous.Start, week.End, driving));
                }

                Week beforePrevious = R.Weeks.Previous(previous);
                if (beforePrevious != null)
                {
                    double rest = R.WorkData.RestBetween(beforePrevious.Start, week.End);
                    if (rest < 6300d)
                    {
                        addEvent(_d, R, new PDobaOdpocinkuVTriTydnechText(beforePrevious.Start, week.End, rest));
                    }
                }
            }

            // Counts only shortened-rest notices already stored for this week, which is why the
            // day analysis has to run first.
            AlertList shortened = R.Alerts.Find(week.Start, week.End, typeof(POdpocinkuV11Text));
            if (shortened.Count > 3)
            {
                addEvent(_d, R, new PPocetDennichOdpocinkuCountText(week.Start, week.End, shortened));
            }
        }

        public override void AnalysePeriods(DataDuty _d, Roster R)
        {
            base.AnalysePeriods(_d, R);
        }

        public override void AnalyseCompensation(DataDuty _d, Roster R, Compensation compensation)
        {
            if (!compensation.IsSettled)
            {
                addEvent(_d, R, new PNemaNahraduOdpocinkuText(compensation.From, compensation.To, compensation.Missing));
            }
        }

        public static bbVersionText VersionInfo = new bbVersionText(Loc.cLoad.Core_NVErsion,
                                                                    Loc.cLoad.n_589_MHD,
                                                                    Loc.cLoad.Core_NVLabel,
                                                                    bbLocalizationPriority.Secondary,
                                                                    Loc.cLoad.Core_NVNote);

        /// <summary>
        /// Tracks the start of the current stretch between long rests. Duration is set at each
        /// restart but is not read in this class.
        /// </summary>
        private class DutyList
        {
            private double duration;
            private DateTime startTime = DateTime.MinValue;

            public DateTime Start
            {
                get { return startTime; }
                set { startTime = value; }
            }

            public double Duration
            {
                get { return duration; }
                set { duration = value; }
            }

            /// <summary>
            /// Returns the minutes from the stretch start to t; the value is negative if t is
            /// earlier.
            /// </summary>
            public double continuousTime(DateTime t)
            {
                return (t - startTime).TotalMinutes;
            }

            public void start(DateTime t, double length)
            {
                startTime = t;
                Duration = length;
            }
        }

        /// <summary>
        /// Break rules used by AnalyseDay: a break is due after more than 240 minutes of driving,
        /// and break, availability and rest activities all count as breaks.
        /// </summary>
        private class BreakCheck : BreakEvaluator
        {
            protected override bool IsBreakActivity(string name, bool strict)
            {
                return name == Loc.cLoad.Act_Break || name == Loc.cLoad.Act_Availability || name == Loc.cLoad.Act_Rest;
            }

            protected override double DrivingIn(Roster R, Segment segment, ITacho item, out bool exceeded)
            {
                if (((Tacho)item).Name == Loc.cLoad.Act_Driving)
                {
                    double duration = ((Tacho)item).Duration;
                    // Flags the segment when this driving item would take it past 240 minutes.
                    // Items that are not driving count 0 and only report whether the segment is
                    // already over.
                    exceeded = segment.Driving + duration > 240d;
                    return duration;
                }
                exceeded = segment.Driving > 240d;
                return 0d;
            }

            protected override double BreakCredit(Segment segment, double duration, bool isRest, out bool satisfied, out bool reset)
            {
                // A rest always satisfies the break and resets the segment, and it is credited as
                // 30 minutes whatever its real length.
                if (isRest)
                {
                    satisfied = true;
                    reset = true;
                    return 30d;
                }
                // Breaks of 10 minutes or more count in full, and the segment is satisfied once
                // its breaks total 30. Shorter breaks count nothing.
                if (duration >= 10d)
                {
                    satisfied = segment.Breaks.Sum + duration >= 30d;
                    reset = false;
                    return duration;
                }
                satisfied = false;
                reset = false;
                return 0d;
            }

            protected override void TrimBreaks(IntervalList breaks)
            {
                double sum = 0d;
                // Keeps breaks up to and including the one that brings the total to 30 minutes and
                // drops all later ones.
                breaks.Merge(false);
                for (int i = 0; i < breaks.Items.Count; i++)
                {
                    Duty item = breaks.Items[i];
                    sum += item.Duration;
                    if (sum >= 30d)
                    {
                        while (breaks.Items.Count > i + 1)
                        {
                            breaks.Items.RemoveAt(breaks.Items.Count - 1);
                        }
                        break;
                    }
                }

                // Then removes the excess over 30 from the earliest breaks, leaving each at least
                // 10 minutes. For example, breaks of 12 and 25 give an excess of 7: the first
                // drops to 10 and the second to 20, for 30 in total.
                double excess = breaks.Sum - 30d;
                for (int i = 0; i < breaks.Items.Count; i++)
                {
                    Duty item = breaks.Items[i];
                    if (item.Duration - excess >= 10d)
                    {
                        item.Duration = item.Duration - excess;
                        excess = 0d;
                    }
                    else
                    {
                        excess -= item.Duration - 10d;
                        item.Duration = 10d;
                    }
                    if (excess <= 0d)
                    {
                        break;
                    }
                }
            }

            protected override void Report(DataDuty _d, PlugInCore plugIn, Roster R, Segment segment)
            {
                // The alert spans the segment's first and last records and carries its driving and
                // break totals.
                plugIn.addEvent(_d, R, new PBreakText(((Tacho)segment.First).Start, ((Tacho)segment.Last).End, segment.Driving, segment.Breaks.Sum));
            }
        }
    }

}
