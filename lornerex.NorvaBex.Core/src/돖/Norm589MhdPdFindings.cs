/*
 * Defines rule findings and the AETR driver-hours norm that produces them. Each finding stores its
 * period and a minute value, and grades itself into ek tiers by fixed minute thresholds. AetrNorm
 * splits activity into shifts by finding the daily rest that follows each first activity. In 돛 it
 * then walks those shifts in order with a WeeklyRestTracker to record weekly rests, picks one rest
 * for each week and fuses touching flagged and unflagged rests. Per-shift and per-week overrides
 * compare daily rest, driving and break totals with minute limits, and pass each breach to the
 * norm's 덷 reporting method.
 */
using lornerex.NorvaBex.API.Localization;
using System.Collections.Generic;

namespace 덳
{
    /// <summary>
    /// Carries a shift length in minutes, which both feeds the message text and selects the
    /// severity tier.
    /// </summary>
    internal class MhdPdShiftOver13Hours : 돖.Norm589MhdPdFinding
    {
        /// <summary>
        /// Shift length in minutes, written only through 덷(double) and read through 돢().
        /// </summary>
        private double minutes;

        public override global::돛.Finding.el 돎()
        {
            return global::돛.Finding.el.뎛;
        }

        public double 돢()
        {
            return minutes;
        }

        public void 덷(double value)
        {
            minutes = value;
        }

        public MhdPdShiftOver13Hours()
        {
        }

        /// <summary>
        /// Sets the period start through the base and the end through 돎(DateTime), stores the
        /// duration, and appends its short hours:minutes text to 뎔() so the localized message can
        /// show it.
        /// </summary>
        public MhdPdShiftOver13Hours(System.DateTime start, System.DateTime end, double duration)
        {
            base.덷(start);
            돎(end);
            덷(duration);
            뎔().Add(lornerex.App.Localization.bbLocParam.MinToHMShort(duration));
        }

        public override lornerex.App.Localization.bbLoc 덳()
        {
            return locMessages.n_589_MHD_PD_msg_DelkaSmenyDelsiNez13Hodin;
        }

        /// <summary>
        /// Under 840 minutes (14 h) gives ek.돎 and under 960 minutes (16 h) gives ek.돛; anything
        /// longer gives ek.돇. For example, a 900-minute shift grades as ek.돛.
        /// </summary>
        public override global::돛.Finding.ek 돛()
        {
            if (돢() < 840.0)
            {
                return global::돛.Finding.ek.돎;
            }

            if (돢() < 960.0)
            {
                return global::돛.Finding.ek.돛;
            }

            return global::돛.Finding.ek.돇;
        }

        public override global::돛.Finding.ej 덷()
        {
            return global::돛.Finding.ej.덷;
        }

        public override string 돇()
        {
            return d.hb.뎴돀();
        }

        public override string 돖()
        {
            return d.hb.뎡뎦();
        }
    }
    /// <summary>
    /// Same shape as the shift finding above, but it is graded with lower night limits.
    /// </summary>
    internal class MhdPdNightShiftOver10Hours : 돖.Norm589MhdPdFinding
    {
        private double minutes;

        public override global::돛.Finding.el 돎()
        {
            return global::돛.Finding.el.돏;
        }

        public double 돢()
        {
            return minutes;
        }

        public void 덷(double value)
        {
            minutes = value;
        }

        public MhdPdNightShiftOver10Hours()
        {
        }

        /// <summary>
        /// Stores start, end and duration the same way as the other findings in this namespace, and
        /// adds the formatted duration as the message parameter.
        /// </summary>
        public MhdPdNightShiftOver10Hours(System.DateTime start, System.DateTime end, double duration)
        {
            base.덷(start);
            돎(end);
            덷(duration);
            뎔().Add(lornerex.App.Localization.bbLocParam.MinToHMShort(duration));
        }

        public override lornerex.App.Localization.bbLoc 덳()
        {
            return locMessages.n_589_MHD_PD_msg_DelkaSmenyVNociDelsiNez10Hodin;
        }

        /// <summary>
        /// Under 660 minutes (11 h) gives ek.돎 and under 780 minutes (13 h) gives ek.돛; otherwise
        /// ek.돇. A 700-minute night shift grades as ek.돛.
        /// </summary>
        public override global::돛.Finding.ek 돛()
        {
            if (돢() < 660.0)
            {
                return global::돛.Finding.ek.돎;
            }

            if (돢() < 780.0)
            {
                return global::돛.Finding.ek.돛;
            }

            return global::돛.Finding.ek.돇;
        }

        public override global::돛.Finding.ej 덷()
        {
            return global::돛.Finding.ej.덷;
        }

        public override string 돇()
        {
            return d.hb.뎴돀();
        }

        public override string 돖()
        {
            return d.hb.뎡뎦();
        }
    }
    /// <summary>
    /// Finding for an average over 26 weeks. Unlike the two above, it also supplies a law reference
    /// through 뎛 and its own codes through 돏.
    /// </summary>
    internal class MhdPdAverageWorkOver48HoursIn26Weeks : 돖.Norm589MhdPdFinding
    {
        private double minutes;

        public override global::돛.Finding.el 돎()
        {
            return global::돛.Finding.el.돀;
        }

        public double 돢()
        {
            return minutes;
        }

        public void 덷(double value)
        {
            minutes = value;
        }

        public MhdPdAverageWorkOver48HoursIn26Weeks()
        {
        }

        public MhdPdAverageWorkOver48HoursIn26Weeks(System.DateTime start, System.DateTime end, double duration)
        {
            base.덷(start);
            돎(end);
            덷(duration);
            뎔().Add(lornerex.App.Localization.bbLocParam.MinToHMShort(duration));
        }

        public override lornerex.App.Localization.bbLoc 덳()
        {
            return locMessages.n_589_MHD_PD_msg_PrumernaPracovniDoba26TydnuViceNez48Hodin;
        }

        /// <summary>
        /// 2940 minutes is 49 h and 3120 is 52 h, so an average of 3000 minutes (50 h) grades as
        /// ek.돛.
        /// </summary>
        public override global::돛.Finding.ek 돛()
        {
            if (돢() < 2940.0)
            {
                return global::돛.Finding.ek.돎;
            }

            if (돢() < 3120.0)
            {
                return global::돛.Finding.ek.돛;
            }

            return global::돛.Finding.ek.돇;
        }

        public override global::돛.Finding.ej 덷()
        {
            return global::돛.Finding.ej.덷;
        }

        /// <summary>
        /// Converts the localized law reference to a plain string with an explicit cast.
        /// </summary>
        public override string 뎛()
        {
            return (string)locMessages.law_CZ_ZP262_2006;
        }

        public override string 돏()
        {
            return d.hb.뎴뎜();
        }

        public override string 돇()
        {
            return d.hb.뎴뎚();
        }

        public override string 돖()
        {
            return d.hb.돢뎉();
        }
    }
}
namespace 돖
{
    /// <summary>
    /// Norm evaluating driver activity against AETR limits. The tracker and break checker nested
    /// below are created fresh inside single evaluation calls, so they hold no state between
    /// evaluations.
    /// </summary>
    internal class AetrNorm : 돛.Norm
    {
        public override string 돇()
        {
            return d.hb.돒뎦();
        }

        public override string 덷()
        {
            return d.hb.돒뎳();
        }

        public override string 뎜()
        {
            return (string)locMessages.n_AETR_norma;
        }

        /// <summary>
        /// Returns a new DriverWorkGroup instance on every call.
        /// </summary>
        public override 돛.NormGroup 뎡()
        {
            return new DriverWorkGroup();
        }

        /// <summary>
        /// Registers AetrIrregularDayUnit, whose code d.hb.돔뎿() is the one queried later to decide
        /// whether a shift runs under irregular limits.
        /// </summary>
        public override List<돛.DayUnitInfo> 덳()
        {
            return new List<돛.DayUnitInfo>
			{
				new AetrIrregularDayUnit()
			};
        }

        /// <summary>
        /// A record whose 돖().돛() equals the d.hb.뎚뎗() code yields em.돎 without asking the base
        /// rule. Every other record gets the base decision.
        /// </summary>
        protected override 돛.Norm.em 덷(돎.DriverEvaluation context, 돛.EvaluationData data, 돛.AssignmentPeriod record)
        {
            if (record.돖().돛() == d.hb.뎚뎗())
            {
                return global::돛.Norm.em.돎;
            }

            return base.덷(context, data, record);
        }

        protected override void 덷(돎.DriverEvaluation context, 돛.EvaluationData data, System.DateTime from, System.DateTime to)
        {
            global::돎.ClosingWorkMarks.돎(context, data, from, to);
        }

        /// <summary>
        /// Calls data.돎().덷 over the same range twice, with two code pairs. The first pair starts
        /// with d.hb.돫(), the code the checks below count as driving.
        /// </summary>
        protected override void 돎(돎.DriverEvaluation context, 돛.EvaluationData data, System.DateTime from, System.DateTime to)
        {
            data.돎().덷(d.hb.돫(), d.hb.돗(), from, to);
            data.돎().덷(d.hb.뎚돃(), d.hb.뎚뎟(), from, to);
        }

        /// <summary>
        /// Tries four rest searches in turn, each starting from first. First, the list built with
        /// 24 and 180.0 is used if 돀() reaches 660. Next, that same list is accepted after trimming
        /// to 540 and two entries. Then a list built with 24 and 420.0 is used unless 돎() is true.
        /// Last, a list built with only 420.0 is used. The accepted list is handed to the shift,
        /// and its final entry comes back through lastActivity.
        /// </summary>
        private void FindDailyRestSingleDriver(돎.DriverEvaluation context, 돛.EvaluationData data, 돛.EvaluationDay shift, ActivityEntry first, ref ActivityEntry lastActivity)
        {
            돎.EntryRunList rest = new 돎.EntryRunList(first, 24, 180.0);
            // 660 minutes is 11 h. When 돀() reaches it, 덷(1) cuts the list to one entry before it
            // is stored.
            if (rest.돀() >= 660.0)
            {
                rest.덷(1);
                shift.덷(rest);
                lastActivity = rest.뎡().돇();
                return;
            }

            // The second attempt reuses the same list. 덷(540.0) and 덷(2) reshape it, and
            // acceptance needs 돀() of at least 540 minutes (9 h) and 뎚() of at least 720 minutes
            // (12 h).
            rest.덷(540.0);
            rest.덷(2);
            if (rest.돀() >= 540.0 && rest.뎚() >= 720.0)
            {
                shift.덷(rest);
                lastActivity = rest.뎡().돇();
                return;
            }

            // Falls back to a fresh list built with 420.0 (7 h). When 돎() returns true this
            // attempt is passed over.
            rest = new 돎.EntryRunList(first, 24, 420.0);
            if (!rest.돎())
            {
                rest.덷(1);
                shift.덷(rest);
                lastActivity = rest.뎡().돇();
                return;
            }

            // This last resort has no condition, so the shift receives a rest list whenever the
            // earlier attempts fail.
            rest = new 돎.EntryRunList(first, 420.0);
            shift.덷(rest);
            lastActivity = rest.뎡().돇();
        }

        /// <summary>
        /// Multi-manning variant built with 30 instead of 24. It tries 540.0 first and trims with
        /// 돎(1) rather than 덷(1), then tries 420.0, then falls back to the list built with only
        /// 420.0.
        /// </summary>
        private void FindDailyRestMultiManning(돎.DriverEvaluation context, 돛.EvaluationData data, 돛.EvaluationDay shift, ActivityEntry first, ref ActivityEntry lastActivity)
        {
            돎.EntryRunList rest = new 돎.EntryRunList(first, 30, 540.0);
            if (!rest.돎())
            {
                rest.돎(1);
                shift.덷(rest);
                lastActivity = rest.뎡().돇();
                return;
            }

            rest = new 돎.EntryRunList(first, 30, 420.0);
            if (!rest.돎())
            {
                rest.덷(1);
                shift.덷(rest);
                lastActivity = rest.뎡().돇();
                return;
            }

            rest = new 돎.EntryRunList(first, 420.0);
            shift.덷(rest);
            lastActivity = rest.뎡().돇();
        }

        /// <summary>
        /// Builds one shift from the first activity that base.돎 returns for from. A null activity
        /// returns null, so there is no shift to evaluate.
        /// </summary>
        public 돛.EvaluationDay 돎(돎.DriverEvaluation context, 돛.EvaluationData data, System.DateTime from)
        {
            ActivityEntry first = base.돎(context, data, from);
            if (first == null)
            {
                return null;
            }

            // The shift begins at the start point 덷() of that first activity.
            돛.EvaluationDay shift = new 돛.EvaluationDay(data, ((돎.ChangePoint)first).덷());
            shift.cjb(덷(context, data, first, 60.0, 360.0));
            ActivityEntry last = null;
            // shift.돖() true selects the multi-manning search with its 30-based lists. False
            // selects the single-driver search.
            if (!shift.돖())
            {
                FindDailyRestSingleDriver(context, data, shift, first, ref last);
            }
            else
            {
                FindDailyRestMultiManning(context, data, shift, first, ref last);
            }

            // The shift's cjb value becomes the start of the rest's final entry. If the search
            // left last null, it falls back to data.돎().돎() of the change-point list.
            if (last != null)
            {
                shift.cjb(((돎.ChangePoint)last).덷());
            }
            else
            {
                shift.cjb(((돎.ChangePointList)data.돎()).돎());
            }

            return shift;
        }

        public override 돛.EvaluationDay 덷(돎.DriverEvaluation context, 돛.EvaluationData data, System.DateTime from)
        {
            return 돎(context, data, from);
        }

        /// <summary>
        /// Returns the largest shift.돬().돛() among shifts whose 돤() lies in [from, to). Because it
        /// starts at 0.0, a range with no shift returns 0.
        /// </summary>
        private double MaxShiftValue(돛.EvaluationData data, System.DateTime from, System.DateTime to)
        {
            double max = 0.0;
            foreach (돛.EvaluationDay shift in data.덳())
            {
                if (shift.돤() >= from && shift.돤() < to)
                {
                    max = System.Math.Max(max, shift.돬().돛());
                }
            }

            return max;
        }

        /// <summary>
        /// Updates the weekly-rest state for one shift. It may add a rest to data.돏().덷(), report
        /// interval breaches, and advance the tracker.
        /// </summary>
        private void TrackWeeklyRest(돎.DriverEvaluation context, 돛.EvaluationData data, 돛.EvaluationDay shift, WeeklyRestTracker tracker)
        {
            // irregular is true when the irregular day unit has a positive amount between
            // shift.덷() and shift.cjb(). A regular shift drops the tracker's regular-rest
            // reference even if no rest follows.
            bool irregular = 덷(context, d.hb.돔뎿(), shift.덷(), shift.cjb()) > 0.0;
            if (!irregular)
            {
                tracker.SetHasRegularRest(false);
            }

            // Only shifts flagged by 덿(), or whose 뎳() reaches 1440 minutes (24 h), create a
            // weekly rest. Others return here.
            if (!shift.덿() && !(shift.뎳() >= 1440.0))
            {
                return;
            }

            WeeklyRest rest = null;
            // A flagged shift gets a rest of 10080 minutes (7 days) from 뎔(). Otherwise the rest
            // is the span from 델(), skipped when context.뎙().덷 matches it for code d.hb.돔돞().
            if (shift.덿())
            {
                rest = new WeeklyRest(shift.뎔(), shift.뎔().AddMinutes(10080.0));
                data.돏().덷().Add(rest);
            }
            else
            {
                돎.Span interval = shift.델();
                if (context.뎙().덷(interval.chn, interval.cho, d.hb.돔돞()))
                {
                    return;
                }

                rest = new WeeklyRest(interval);
                data.돏().덷().Add(rest);
            }

            // Regular shift: if more than 8640 minutes (144 h) lie between the end of the last
            // rest and shift.뎔(), the gap is reported with the largest shift value in between.
            // ResetWith then makes this rest the last one and clears the regular reference.
            if (!irregular)
            {
                if (tracker.MinutesSinceLastRest(shift.뎔()) > 8640.0)
                {
                    덷(context, data, new 덳.WeeklyRestIntervalExceeded(tracker.LastRest().cho, shift.뎔(), tracker.MinutesSinceLastRest(shift.뎔()), MaxShiftValue(data, tracker.LastRest().cho, shift.뎔())));
                }

                tracker.ResetWith(rest);
                return;
            }

            // Irregular shift: after a gap over 8640 minutes since the last rest, a rest under
            // 4140 minutes (69 h) is reported as insufficient. The rest then still passes through
            // the checks below.
            if (tracker.HasRegularRest() && tracker.MinutesSinceLastRest(shift.뎔()) > 8640.0 && rest.돛() < 4140.0)
            {
                덷(context, data, new 덳.InsufficientWeeklyRestAfterException(rest.chn, rest.cho));
            }

            // Once more than 17280 minutes (12 days) have passed since the regular rest ended, the
            // reference is dropped. If the last-rest gap also exceeds 8640 minutes, the breach is
            // reported from that regular rest's end.
            if (tracker.HasRegularRest() && tracker.MinutesSinceRegularRest(rest.chn) > 17280.0)
            {
                if (tracker.MinutesSinceLastRest(shift.뎔()) > 8640.0)
                {
                    덷(context, data, new 덳.IrregularWeeklyRestIntervalExceeded(tracker.LastRegularRest().cho, shift.뎔(), tracker.MinutesSinceRegularRest(shift.뎔())));
                }

                tracker.SetHasRegularRest(false);
                tracker.AddRest(rest);
                return;
            }

            // With no regular reference, the plain 8640-minute gap check applies before the rest
            // is added.
            if (!tracker.HasRegularRest())
            {
                if (tracker.MinutesSinceLastRest(shift.뎔()) > 8640.0)
                {
                    덷(context, data, new 덳.WeeklyRestIntervalExceeded(tracker.LastRest().cho, shift.뎔(), tracker.MinutesSinceLastRest(shift.뎔()), MaxShiftValue(data, tracker.LastRest().cho, shift.뎔())));
                }

                tracker.AddRest(rest);
                return;
            }

            // Within limits, AddRest decides whether this rest replaces the regular reference or
            // completes a double pair.
            tracker.AddRest(rest);
        }

        /// <summary>
        /// Seeds the walk with a 45-hour (2700-minute) rest ending at data.돎().덷(). Because it
        /// meets the 2700-minute floor, AddRest makes it the first regular reference. With no
        /// shifts, nothing is recorded.
        /// </summary>
        private void DetectWeeklyRests(돎.DriverEvaluation context, 돛.EvaluationData data)
        {
            if (data.덳().Count == 0)
            {
                return;
            }

            WeeklyRest initial = new WeeklyRest(((돎.ChangePointList)data.돎()).덷().AddHours(-45.0), ((돎.ChangePointList)data.돎()).덷());
            data.돏().덷().Add(initial);
            WeeklyRestTracker tracker = new WeeklyRestTracker();
            tracker.AddRest(initial);
            // Gaps are measured from whichever rest was added last, so results depend on the order
            // of data.덳().
            for (int i = 0; i < data.덳().Count; i++)
            {
                TrackWeeklyRest(context, data, data.덳()[i], tracker);
            }
        }

        /// <summary>
        /// Chooses one weekly rest for a week. Unflagged rests that range.덷 accepts are cloned, so
        /// the stored rests are left as they are. Each clone is clipped to the week widened by 90 h
        /// for double rests or 45 h otherwise. After candidates.돎(false), the candidate at index 0
        /// is used.
        /// </summary>
        private void AssignWeeklyRest(돎.DriverEvaluation context, 돛.EvaluationWeek week, 돛.EvaluationData data)
        {
            돎.SpanSet candidates = new 돎.SpanSet();
            돎.Span range = new 돎.Span(week.덷(), week.돎());
            foreach (WeeklyRest rest in data.돏().덷())
            {
                if (!rest.cne && range.덷(rest.chn, rest.cho))
                {
                    WeeklyRest copy = rest.덷() as WeeklyRest;
                    if (copy.IsDouble)
                    {
                        // For example, a double rest that starts 100 h before the week start is
                        // moved to start 90 h before it.
                        if (copy.chn < range.chn.AddHours(-90.0))
                        {
                            copy.chn = range.chn.AddHours(-90.0);
                        }

                        if (copy.cho > range.cho.AddHours(90.0))
                        {
                            copy.cho = range.cho.AddHours(90.0);
                        }
                    }
                    else
                    {
                        if (copy.chn < range.chn.AddHours(-45.0))
                        {
                            copy.chn = range.chn.AddHours(-45.0);
                        }

                        if (copy.cho > range.cho.AddHours(45.0))
                        {
                            copy.cho = range.cho.AddHours(45.0);
                        }
                    }

                    candidates.덷(copy);
                }
            }

            // Nothing is assigned when no candidate remains, or when the chosen one is shorter
            // than 1440 minutes (24 h).
            candidates.돎(false);
            if (candidates.덷().Count <= 0)
            {
                return;
            }

            WeeklyRest longest = candidates.덷()[0] as WeeklyRest;
            if (!(longest.돛() >= 1440.0))
            {
                return;
            }

            // A double rest of at least 5400 minutes (90 h), or a single rest of at least 2700
            // minutes (45 h), is passed that length. If it starts at or before the week, it goes
            // through 돛(limit), with an end past the week first moved to three days before the
            // week end. Otherwise it goes through 돎(limit). Shorter rests keep their clipped span.
            if (longest.IsDouble)
            {
                if (longest.돛() >= 5400.0)
                {
                    if (longest.chn <= range.chn)
                    {
                        if (longest.cho > range.cho)
                        {
                            longest.cho = range.cho.AddDays(-3.0);
                        }

                        longest.돛(5400.0);
                    }
                    else
                    {
                        longest.돎(5400.0);
                    }
                }
            }
            else if (longest.돛() >= 2700.0)
            {
                if (longest.chn <= range.chn)
                {
                    if (longest.cho > range.cho)
                    {
                        longest.cho = range.cho.AddDays(-3.0);
                    }

                    longest.돛(2700.0);
                }
                else
                {
                    longest.돎(2700.0);
                }
            }

            // When the chosen rest is part of a double pair, every stored rest for which
            // 덷(longest) is true loses both pairing flags.
            if (longest.IsPaired())
            {
                foreach (WeeklyRest other in data.돏().덷())
                {
                    if (other.덷(longest))
                    {
                        other.PrecedesDouble = false;
                        other.IsDouble = false;
                    }
                }
            }

            // The chosen clone is recorded on the week and handed to data.돏().덷.
            week.덷(longest);
            data.돏().덷(longest);
        }

        /// <summary>
        /// After data.돏().돛(true), two neighbouring rests are fused when one has cne set and the
        /// other does not, and the first ends exactly where the second starts. The flagged rest
        /// absorbs the other's span. Example: flagged 08:00–20:00 followed by unflagged 20:00–06:00
        /// becomes one flagged 08:00–06:00.
        /// </summary>
        private void MergeRests(돎.DriverEvaluation context, 돛.EvaluationData data)
        {
            data.돏().돛(true);
            int i = 0;
            while (i < data.돏().덷().Count - 1)
            {
                EvaluationRest current = data.돏().덷()[i] as EvaluationRest;
                EvaluationRest next = data.돏().덷()[i + 1] as EvaluationRest;
                if (current.cne != next.cne && current.cho == next.chn)
                {
                    if (current.cne)
                    {
                        current.cho = next.cho;
                        data.돏().덷().Remove(next);
                    }
                    else
                    {
                        next.chn = current.chn;
                        data.돏().덷().Remove(current);
                    }
                }
                else
                {
                    // The index advances only when nothing was merged, so a fused rest is compared
                    // again with its new neighbour.
                    i++;
                }
            }
        }

        /// <summary>
        /// Assigns a rest to every week, then merges touching rests, then applies
        /// ClosingWorkMarks.덷 to the result.
        /// </summary>
        private void ProcessWeeks(돎.DriverEvaluation context, 돛.EvaluationData data)
        {
            foreach (돛.EvaluationWeek week in data.뎛())
            {
                AssignWeeklyRest(context, week, data);
            }

            MergeRests(context, data);
            global::돎.ClosingWorkMarks.덷(context, data);
        }

        /// <summary>
        /// Detection fills data.돏().덷(), which week assignment then selects from, so it runs first.
        /// </summary>
        public override void 돛(돎.DriverEvaluation context, 돛.EvaluationData data)
        {
            DetectWeeklyRests(context, data);
            ProcessWeeks(context, data);
        }

        /// <summary>
        /// For days from the cut-off date in the code onward, the window is 22:00 of the previous
        /// day to 06:00 of the given day, eight hours long. Earlier days use the base window.
        /// </summary>
        protected override bool 덷(System.DateTime day, out System.DateTime from, out System.DateTime to)
        {
            if (day >= new System.DateTime(2014, 1, 1))
            {
                from = day.AddDays(-1.0);
                from = new System.DateTime(from.Year, from.Month, from.Day, 22, 0, 0);
                to = day;
                to = new System.DateTime(to.Year, to.Month, to.Day, 6, 0, 0);
                return true;
            }

            return base.덷(day, out from, out to);
        }

        /// <summary>
        /// Any part of the shift span beyond its first 660 minutes (11 h) is added to data.돀().clk.
        /// For example, a 780-minute span adds its last 120 minutes.
        /// </summary>
        public override void 돇(돎.DriverEvaluation context, 돛.EvaluationData data, 돛.EvaluationDay shift)
        {
            돎.Span interval = shift.델();
            if (interval.돛() > 660.0)
            {
                interval.chn = interval.chn.AddMinutes(660.0);
                data.돀().clk.덷(interval);
            }
        }

        /// <summary>
        /// Only flagged weekly rests, in a week whose 덷 amount is nonzero, can create a
        /// compensation entry. Its minutes are the shortfall below 2700 for single rests or below
        /// 5400 for double rests, anchored at the rest end with 3. A 2400-minute single rest yields
        /// 300 minutes.
        /// </summary>
        public override void 돎(돎.DriverEvaluation context, 돛.EvaluationData data, EvaluationRest rest)
        {
            if (!rest.cne)
            {
                return;
            }

            돛.EvaluationWeek week = data.뎛().덷(rest);
            if (week == null)
            {
                return;
            }

            if (덷(context, week.덷(), week.돎()) == 0.0)
            {
                return;
            }

            if (!(rest as WeeklyRest).IsDouble)
            {
                if (rest.돛() < 2700.0)
                {
                    data.돀().clj.Add(new 돛.CompensationPeriod(rest.cho, 3, 2700.0 - rest.돛(), context.bzx.덷(뎡().덷(), rest.cho)));
                }
            }
            else if (rest.돛() < 5400.0)
            {
                data.돀().clj.Add(new 돛.CompensationPeriod(rest.cho, 3, 5400.0 - rest.돛(), context.bzx.덷(뎡().덷(), rest.cho)));
            }
        }

        /// <summary>
        /// Adds the part of a rest past its required length to clk. The required length is 45 h for
        /// the first rest of a double pair and for flagged rests, 90 h for the second rest of a
        /// pair, and 24 h otherwise. PrecedesDouble is tested first. Example: a flagged 50-hour
        /// rest adds the 5 hours after its 45th hour.
        /// </summary>
        public override void 덷(돎.DriverEvaluation context, 돛.EvaluationData data, EvaluationRest rest)
        {
            WeeklyRest weeklyRest = rest as WeeklyRest;
            if (weeklyRest.PrecedesDouble)
            {
                if (weeklyRest.돛() > 2700.0)
                {
                    data.돀().clk.덷(new 돎.Span(weeklyRest.chn.AddHours(45.0), weeklyRest.cho));
                }

                return;
            }

            if (weeklyRest.IsDouble)
            {
                if (weeklyRest.돛() > 5400.0)
                {
                    data.돀().clk.덷(new 돎.Span(weeklyRest.chn.AddHours(90.0), weeklyRest.cho));
                }

                return;
            }

            if (rest.cne)
            {
                if (rest.돛() > 2700.0)
                {
                    data.돀().clk.덷(new 돎.Span(rest.chn.AddHours(45.0), rest.cho));
                }
            }
            else if (rest.돛() > 1440.0)
            {
                data.돀().clk.덷(new 돎.Span(rest.chn.AddHours(24.0), rest.cho));
            }
        }

        /// <summary>
        /// For multi-manning shifts whose 독() exceeds 360 minutes, each span from base.돖 is
        /// reported together with the d.hb.돫() minutes inside it.
        /// </summary>
        private void CheckMultiManningDriving(돎.DriverEvaluation context, 돛.EvaluationData data, 돛.EvaluationDay shift)
        {
            if (shift.독() <= 360.0)
            {
                return;
            }

            foreach (돎.Span interval in base.돖(context, data, shift))
            {
                덷(context, data, new 덳.RestBrokenByDriving(interval.chn, interval.cho, data.돎().덷(interval.chn, interval.cho, new string[1] {
                    d.hb.돫()
                }, string.Empty)));
            }
        }

        /// <summary>
        /// Per-shift checks. The break checker runs first, in irregular mode whenever the irregular
        /// day unit has any amount in the shift.
        /// </summary>
        public override void 돎(돎.DriverEvaluation context, 돛.EvaluationData data, 돛.EvaluationDay shift)
        {
            double irregular = 덷(context, d.hb.돔뎿(), shift.덷(), shift.cjb());
            BreakChecker checker = new BreakChecker();
            checker.덷(context, this, data, data.돛(), shift, irregular != 0.0);
            if (!shift.돖())
            {
                // Single driver: a daily rest under 540 minutes (9 h), or from 540 up to 660
                // minutes (11 h), is reported over 24 h from the shift start. The two bands do not
                // overlap.
                double dailyRest = shift.cjb(new string[1] {
                    d.hb.뎚뎴()
                });
                if (dailyRest < 540.0)
                {
                    덷(context, data, new 덳.DailyRestUnder9Hours(shift.덷(), shift.덷().AddHours(24.0), dailyRest));
                }

                if (dailyRest >= 540.0 && dailyRest < 660.0)
                {
                    덷(context, data, new 덳.DailyRestUnder11Hours(shift.덷(), shift.덷().AddHours(24.0), dailyRest));
                }
            }

            if (shift.돖())
            {
                // Multi-manning uses 돇 instead of cjb and a 30-hour window, and reports only rest
                // under 540 minutes.
                double dailyRest = shift.돇(new string[1] {
                    d.hb.뎚뎴()
                });
                if (dailyRest < 540.0)
                {
                    덷(context, data, new 덳.ReducedDailyRestUnder9Hours(shift.덷(), shift.덷().AddHours(30.0), dailyRest));
                }

                CheckMultiManningDriving(context, data, shift);
            }

            // The two driving checks are independent. Over 600 minutes raises both findings, while
            // 541–600 raises only the extended one. The weekly count of extended days therefore
            // includes days over 10 h.
            double driving = shift.덷(new string[1] {
                d.hb.돫()
            });
            if (driving > 600.0)
            {
                덷(context, data, new 덳.DailyDrivingOver10Hours(shift.덷(), shift.돤(), driving));
            }

            if (driving > 540.0)
            {
                덷(context, data, new 덳.ExtendedDailyDrivingOver9Hours(shift.덷(), shift.돤(), driving));
            }
        }

        /// <summary>
        /// Returns true only if at least one shift starts in the week and every such shift is
        /// multi-manning. A week with no shifts yields false.
        /// </summary>
        private bool IsWeekMultiManning(돛.EvaluationData data, 돛.EvaluationWeek week)
        {
            bool result = false;
            foreach (돛.EvaluationDay shift in data.덳())
            {
                if (shift.덷() >= week.덷() && shift.덷() < week.돎())
                {
                    if (!shift.돖())
                    {
                        return false;
                    }

                    result = true;
                }
            }

            return result;
        }

        public override void 덷(돎.DriverEvaluation context, 돛.EvaluationData data, 돛.EvaluationWeek week)
        {
            // Weekly checks run only when the amount for this norm's code d.hb.돒뎦() in the week
            // reaches 7200 minutes (120 h).
            if (context.bzx.덷(뎡().덷(), d.hb.돒뎦(), week.덷(), week.돎()) < 7200.0)
            {
                return;
            }

            돛.EvaluationWeek previous = data.뎛().덷(week);
            // Reports two consecutive weeks whose assigned rests are both under 2700 minutes (45
            // h), unless both weeks are wholly multi-manning. A missing previous week or missing
            // rest skips the check.
            if (previous != null && week.뎜() != null && previous.뎜() != null && week.뎜().돛() < 2700.0 && previous.뎜().돛() < 2700.0 && (!IsWeekMultiManning(data, previous) || !IsWeekMultiManning(data, week)))
            {
                덷(context, data, new 덳.TwoReducedWeeklyRests(previous.덷(), week.돎(), previous.뎜(), week.뎜()));
            }

            // Driving counts both d.hb.돫() and d.hb.뎚돃(). 3360 minutes is 56 h.
            double driving = data.돎().덷(week.덷(), week.돎(), new string[2] {
                d.hb.돫(),
                d.hb.뎚돃()
            }, string.Empty);
            if (driving > 3360.0)
            {
                덷(context, data, new 덳.WeeklyDrivingOver56Hours(week.덷(), week.돎(), driving));
            }

            // Adds the previous week's driving to this week's; more than 5400 minutes (90 h) over
            // the two weeks is reported.
            if (previous != null)
            {
                double twoWeekDriving = data.돎().덷(previous.덷(), week.돎(), new string[2] {
                    d.hb.돫(),
                    d.hb.뎚돃()
                }, string.Empty);
                if (twoWeekDriving > 5400.0)
                {
                    덷(context, data, new 덳.FortnightlyDrivingOver90Hours(previous.덷(), week.돎(), twoWeekDriving));
                }
            }

            // More than two extended-driving findings in the week are reported together in one
            // finding.
            돛.GtaList extendedDays = data.뎚().돎(week.덷(), week.돎(), typeof(덳.ExtendedDailyDrivingOver9Hours));
            if (extendedDays.Count > 2)
            {
                덷(context, data, new 덳.ExtendedDrivingOverTwiceWeekly(week.덷(), week.돎(), extendedDays));
            }

            // For each rest of the week, counts the DailyRestUnder11Hours findings from
            // rest.돛(data) to the rest end. More than three are reported.
            foreach (EvaluationRest rest in data.돏().덷(week))
            {
                돛.GtaList reducedRests = data.뎚().돎(rest.돛(data), rest.cho, typeof(덳.DailyRestUnder11Hours));
                if (reducedRests.Count > 3)
                {
                    덷(context, data, new 덳.DailyRestUnder11HoursOverThreeTimes(rest.돛(data), rest.chn, reducedRests));
                }
            }
        }

        public override void 덷(돎.DriverEvaluation context, 돛.EvaluationData data, 돛.CompensationPeriod notice)
        {
            // A compensation entry whose 돇() is false is reported as not found over clc to clf.
            if (!notice.돇())
            {
                덷(context, data, new 덳.RestCompensationNotFound(notice.clc, notice.clf, notice.돖()));
            }
        }

        /// <summary>
        /// Weekly rest with pairing flags. AddRest sets PrecedesDouble on the regular rest that
        /// opens a double pair and IsDouble on the long rest that completes it.
        /// </summary>
        private class WeeklyRest : EvaluationRest
        {
            public bool PrecedesDouble;

            public bool IsDouble;

            public bool IsPaired()
            {
                return PrecedesDouble || IsDouble;
            }

            public WeeklyRest(돎.Span interval) : base(interval.chn, interval.cho)
            {
            }

            public WeeklyRest(System.DateTime start, System.DateTime end) : base(start, end)
            {
            }

            /// <summary>
            /// The clone copies both flags, which lets AssignWeeklyRest clip the copy while the
            /// stored rest stays as it is.
            /// </summary>
            public override 돎.Span 덷()
            {
                return new WeeklyRest(chn, cho)
                {
                    PrecedesDouble = PrecedesDouble,
                    IsDouble = IsDouble
                };
            }
        }

        /// <summary>
        /// Holds the most recent weekly rest and the current regular reference, meaning a rest of
        /// at least 2700 minutes, during the walk in DetectWeeklyRests.
        /// </summary>
        private class WeeklyRestTracker
        {
            private WeeklyRest lastRest;

            private WeeklyRest lastRegularRest;

            private 돛.EvaluationDay shift;

            public WeeklyRest LastRest()
            {
                return lastRest;
            }

            public void SetLastRest(WeeklyRest value)
            {
                lastRest = value;
            }

            public WeeklyRest LastRegularRest()
            {
                return lastRegularRest;
            }

            public void SetLastRegularRest(WeeklyRest value)
            {
                lastRegularRest = value;
            }

            public 돛.EvaluationDay Shift()
            {
                return shift;
            }

            public void SetShift(돛.EvaluationDay value)
            {
                shift = value;
            }

            /// <summary>
            /// A regular rest exists exactly when lastRegularRest is non-null.
            /// </summary>
            public bool HasRegularRest()
            {
                return lastRegularRest != null;
            }

            /// <summary>
            /// Clearing is the only supported change: passing true throws.
            /// </summary>
            public void SetHasRegularRest(bool value)
            {
                if (!value)
                {
                    lastRegularRest = null;
                    return;
                }

                throw new System.Exception(d.hb.뎴뎓());
            }

            /// <summary>
            /// With no rest recorded it returns 525600 minutes (365 days), which is above both 8640
            /// and 17280, so the missing rest counts as a breach.
            /// </summary>
            public double MinutesSinceLastRest(System.DateTime time)
            {
                if (lastRest == null)
                {
                    return 525600.0;
                }

                return (time - lastRest.cho).TotalMinutes;
            }

            public double MinutesSinceRegularRest(System.DateTime time)
            {
                if (lastRegularRest == null)
                {
                    return 525600.0;
                }

                return (time - lastRegularRest.cho).TotalMinutes;
            }

            /// <summary>
            /// Makes the rest the last one and drops any regular reference in the same step.
            /// </summary>
            public void ResetWith(WeeklyRest rest)
            {
                lastRest = rest;
                SetHasRegularRest(false);
            }

            /// <summary>
            /// Without a reference, or when the gap from the last rest is at most 8640 minutes, a
            /// rest of at least 2700 minutes becomes the reference. After a longer gap, only a rest
            /// of at least 4140 minutes changes it, forming a double pair. Example: a gap of 8700
            /// minutes and a 4200-minute rest mark the old reference PrecedesDouble and the new
            /// rest IsDouble. lastRest advances in every case.
            /// </summary>
            public void AddRest(WeeklyRest rest)
            {
                if (!HasRegularRest())
                {
                    if (rest.돛() >= 2700.0)
                    {
                        lastRegularRest = rest;
                    }
                }
                else if (MinutesSinceLastRest(rest.chn) <= 8640.0)
                {
                    if (rest.돛() >= 2700.0)
                    {
                        lastRegularRest = rest;
                    }
                }
                else if (rest.돛() >= 4140.0)
                {
                    lastRegularRest.PrecedesDouble = true;
                    rest.IsDouble = true;
                    lastRegularRest = rest;
                }

                lastRest = rest;
            }
        }

        /// <summary>
        /// Break evaluator with a driving limit of 270 minutes (4.5 h) before a qualifying break,
        /// or 180 minutes (3 h) under irregular rules. ReportCount counts the breaches it reports.
        /// </summary>
        private class BreakChecker : global::돎.BreakEvaluatorBase
        {
            public int ReportCount;

            /// <summary>
            /// Irregular limits apply only from the cut-off date onward, when state.돛() holds,
            /// state.돎() does not, and the accumulated irregular minutes state.돇() are positive.
            /// </summary>
            protected bool IsIrregularNorm(돛.EvaluationData data, global::돎.BreakEvaluatorBase.ea state)
            {
                if (state.뎙() != null && ((global::돎.ChangePoint)state.뎙()).덷() < new System.DateTime(2014, 1, 1))
                {
                    return false;
                }

                if (!state.돛())
                {
                    return false;
                }

                if (state.돎())
                {
                    return false;
                }

                return state.돇() > 0.0;
            }

            protected override bool 덷(string activityType, bool includeOther)
            {
                // Because & binds tighter than ||, includeOther only affects the d.hb.돋() code.
                // d.hb.뎚뎴() and d.hb.돐() count in every case.
                return activityType == d.hb.뎚뎴() || activityType == d.hb.돐() || activityType == d.hb.돋() & includeOther;
            }

            protected override double 덷(돛.EvaluationData data, global::돎.BreakEvaluatorBase.ea state, ActivityEntry activity, out bool exceeded)
            {
                if (((global::돎.ChangePoint)activity).돎() == d.hb.돫())
                {
                    double duration = ((global::돎.ChangePoint)activity).돖();
                    // Irregular minutes from data.돇() for this driving entry are added before the
                    // limit is chosen, so the entry itself can switch the limit from 270 to 180.
                    if (state.돛())
                    {
                        state.덷(state.돇() + data.돇().돇(((global::돎.ChangePoint)activity).덷(), ((global::돎.ChangePoint)activity).돛()));
                    }

                    // Exceeded is judged on state.돖() plus this entry's length. For example, 240
                    // minutes already driven plus a 45-minute entry gives 285, which is over 270.
                    if (!IsIrregularNorm(data, state))
                    {
                        exceeded = state.돖() + duration > 270.0;
                    }
                    else
                    {
                        exceeded = state.돖() + duration > 180.0;
                    }

                    return ((global::돎.ChangePoint)activity).돖();
                }

                // A non-driving entry adds nothing. Once state.뎙() holds a start, it only
                // re-checks the accumulated total against the same limits.
                if (state.뎙() != null)
                {
                    if (!IsIrregularNorm(data, state))
                    {
                        exceeded = state.돖() > 270.0;
                    }
                    else
                    {
                        exceeded = state.돖() > 180.0;
                    }
                }
                else
                {
                    exceeded = false;
                }

                return 0.0;
            }

            /// <summary>
            /// Break credit: a forced break gives 45 and completes. 45 minutes or more gives 45
            /// without completing. 30–44 minutes gives 30, counting only when state.뎛().돎() is at
            /// least 15. 15–29 minutes gives 15 and does not count. Anything shorter gives 0.
            /// </summary>
            protected override double 덷(global::돎.BreakEvaluatorBase.ea state, double breakMinutes, bool forced, out bool counts, out bool complete)
            {
                if (forced)
                {
                    counts = true;
                    complete = true;
                    return 45.0;
                }

                if (breakMinutes >= 45.0)
                {
                    counts = true;
                    complete = false;
                    return 45.0;
                }

                if (breakMinutes >= 30.0)
                {
                    counts = state.뎛().돎() >= 15.0;
                    complete = false;
                    return 30.0;
                }

                if (breakMinutes >= 15.0)
                {
                    counts = false;
                    complete = false;
                    return 15.0;
                }

                counts = false;
                complete = false;
                return 0.0;
            }

            /// <summary>
            /// A single break or none is left alone. Otherwise, after breaks.돛(false), a first
            /// break of 45 minutes or more keeps one entry. If not, two entries are kept and the
            /// second is passed 15 through 돎(15.0).
            /// </summary>
            protected override void 덷(global::돎.SpanSet breaks)
            {
                if (breaks.덷().Count <= 1)
                {
                    return;
                }

                breaks.돛(false);
                if (breaks.덷()[0].돛() >= 45.0)
                {
                    breaks.덷(1);
                    return;
                }

                breaks.덷(2);
                breaks.덷()[1].돎(15.0);
            }

            /// <summary>
            /// Reports the irregular or regular finding with the same arguments: state start, end,
            /// driven minutes and break minutes.
            /// </summary>
            protected override void 덷(global::돎.DriverEvaluation context, 돛.Norm norm, 돛.EvaluationData data, global::돎.BreakEvaluatorBase.ea state)
            {
                ReportCount++;
                if (IsIrregularNorm(data, state))
                {
                    norm.덷(context, data, new 덳.AetrIrregularDrivingBreakNotKept(((global::돎.ChangePoint)state.뎙()).덷(), ((global::돎.ChangePoint)state.덳()).돛(), state.돖(), state.뎛().돎()));
                    return;
                }

                norm.덷(context, data, new 덳.AetrDrivingBreakNotKept(((global::돎.ChangePoint)state.뎙()).덷(), ((global::돎.ChangePoint)state.덳()).돛(), state.돖(), state.뎛().돎()));
            }
        }
    }
    /// <summary>
    /// Day unit whose code marks irregular AETR operation; its display name is localized.
    /// </summary>
    internal class AetrIrregularDayUnit : 돛.DayUnitInfo
    {
        public override string 덷()
        {
            return d.hb.돔뎿();
        }

        public override string 돎()
        {
            return (string)locMessages.n_AETR_norma_nepravidelna;
        }
    }
    /// <summary>
    /// Base for AETR findings. It supplies the norm name and the code d.hb.돒뎦(), the same code
    /// AetrNorm.돇() returns.
    /// </summary>
    internal abstract class AetrFinding : global::돛.Finding
    {
        public override string 뎛()
        {
            return (string)locMessages.n_AETR_norma;
        }

        public override string 돏()
        {
            return d.hb.돒뎦();
        }
    }
}
namespace 덳
{
    internal abstract class 뎍 : 돖.AetrFinding
    {
        public override string 돏()
        {
            return d.hb.뎴덵();
        }
    }
    /// <summary>
    /// Finding for a missed driving break, created by BreakChecker. It stores the minutes driven,
    /// which set its grade.
    /// </summary>
    internal class AetrDrivingBreakNotKept : 돖.AetrFinding
    {
        private double minutes;

        private double extraMinutes;

        public override global::돛.Finding.el 돎()
        {
            return global::돛.Finding.el.돖;
        }

        public double 돢()
        {
            return minutes;
        }

        public void 덷(double value)
        {
            minutes = value;
        }

        public double 뎴()
        {
            return extraMinutes;
        }

        public void 돎(double value)
        {
            extraMinutes = value;
        }

        public AetrDrivingBreakNotKept()
        {
        }

        /// <summary>
        /// Passes the 270-minute limit and the driven minutes to the base 덷(double, double), and
        /// adds the formatted duration as the message parameter.
        /// </summary>
        public AetrDrivingBreakNotKept(System.DateTime start, System.DateTime end, double duration, double breakMinutes)
        {
            base.덷(start);
            base.돎(end);
            덷(duration);
            덷(270.0, duration);
            뎔().Add(lornerex.App.Localization.bbLocParam.MinToHMShort(duration));
        }

        public override lornerex.App.Localization.bbLoc 덳()
        {
            return locMessages.n_AETR_msg_NedodrzeniPrestavkyVRizeni;
        }

        /// <summary>
        /// Under 300 minutes (5 h) gives ek.돎 and under 360 minutes (6 h) gives ek.돛; otherwise
        /// ek.돇. 320 minutes grades as ek.돛.
        /// </summary>
        public override global::돛.Finding.ek 돛()
        {
            if (돢() < 300.0)
            {
                return global::돛.Finding.ek.돎;
            }

            if (돢() < 360.0)
            {
                return global::돛.Finding.ek.돛;
            }

            return global::돛.Finding.ek.돇;
        }

        public override global::돛.Finding.ej 덷()
        {
            return global::돛.Finding.ej.덷;
        }

        public override string 돇()
        {
            return d.hb.돢돊();
        }

        public override string 돖()
        {
            return d.hb.돏();
        }
    }
    /// <summary>
    /// Irregular counterpart of the break finding, built against the 180-minute limit.
    /// </summary>
    internal class AetrIrregularDrivingBreakNotKept : 돖.AetrFinding
    {
        private double minutes;

        private double extraMinutes;

        public override global::돛.Finding.el 돎()
        {
            return global::돛.Finding.el.돖;
        }

        public double 돢()
        {
            return minutes;
        }

        public void 덷(double value)
        {
            minutes = value;
        }

        public double 뎴()
        {
            return extraMinutes;
        }

        public void 돎(double value)
        {
            extraMinutes = value;
        }

        public AetrIrregularDrivingBreakNotKept()
        {
        }

        public AetrIrregularDrivingBreakNotKept(System.DateTime start, System.DateTime end, double duration, double breakMinutes)
        {
            base.덷(start);
            base.돎(end);
            덷(duration);
            // Uses 180 rather than 270 as the limit handed to the base.
            덷(180.0, duration);
            뎔().Add(lornerex.App.Localization.bbLocParam.MinToHMShort(duration));
        }

        public override lornerex.App.Localization.bbLoc 덳()
        {
            return locMessages.n_AETR_msg_NedodrzeniPrestavkyVRizeniNepravidelna;
        }

        /// <summary>
        /// Only two grades: under 270 minutes gives ek.돛, otherwise ek.돇. ek.돎 never results here.
        /// </summary>
        public override global::돛.Finding.ek 돛()
        {
            if (돢() < 270.0)
            {
                return global::돛.Finding.ek.돛;
            }

            return global::돛.Finding.ek.돇;
        }

        public override global::돛.Finding.ej 덷()
        {
            return global::돛.Finding.ej.덷;
        }

        public override string 돇()
        {
            return d.hb.돢덻();
        }

        public override string 돖()
        {
            return d.hb.돢뎢();
        }

        public override string 뎜()
        {
            return d.hb.돀뎜();
        }
    }
}
