/*
 * Turns a driver's recorded activities into findings under one working-time norm. Norm462Mhd2021
 * first rebuilds the report's entry list from data.caa and merges a repeated entry with its match
 * in the following week. Each evaluation day then gets its end from PlanRestTransfer. Per-shift
 * checks cover breaks (through the nested BreakEvaluator), daily driving, the longest run within
 * 24 hours and reduced rest on consecutive days. Per-week checks cover total driving and a count
 * of reduced-rest findings, and a whole-report pass walks the days with a WeeklyRestTracker. The
 * finding classes store the measured minutes and map them to a severity through fixed thresholds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using lornerex.App;
using lornerex.App.Localization;
using 돛;
using 돖;


namespace 뎙
{
    #region 9_13
    /// <summary>
    /// These five violation classes (device, weekly rest in vehicle, return to residence, cabotage,
    /// identity) return the same fixed 돛() and 덷() values. They differ only in their message and in
    /// 뎜(); IdentityNotProvenViolation also returns a different 돖().
    /// </summary>
    [돛.ReportedFinding]
    class DeviceNotCompliantViolation : Sk462Violation
    {
        public override bbLoc 덳() { return lornerex.NorvaBex.API.Localization.locMessages.n_462SK_msg_ZarizeniNesplnujePodminky; }

        public override ek 돛() { return ek.돇; }

        public override ej 덷() { return ej.돇; }

        public override string 돇() { return d.hb.돢뎅(); }

        public override string 돖() { return d.hb.돎뎯(); }

        public override string 뎜() { return d.hb.돢뎃(); }

    }
    #endregion


    #region 9_16
    [돛.ReportedFinding]
    class WeeklyRestInVehicleViolation : Sk462Violation
    {
        public override bbLoc 덳() { return lornerex.NorvaBex.API.Localization.locMessages.n_462SK_msg_TydenniOdpocinekVeVozidle; }

        public override ek 돛() { return ek.돇; }

        public override ej 덷() { return ej.돇; }

        public override string 돇() { return d.hb.돢뎅(); }

        public override string 돖() { return d.hb.돎뎯(); }

        public override string 뎜() { return d.hb.뎚뎘(); }
    }
    #endregion

    #region 9_19
    [돛.ReportedFinding]
    class ReturnToResidenceViolation : Sk462Violation
    {
        public override bbLoc 덳() { return lornerex.NorvaBex.API.Localization.locMessages.n_462SK_msg_NavratDoMistaBydliste; }

        public override ek 돛() { return ek.돇; }

        public override ej 덷() { return ej.돇; }

        public override string 돇() { return d.hb.돢뎅(); }

        public override string 돖() { return d.hb.돎뎯(); }

        public override string 뎜() { return d.hb.돢돋(); }
    }
    #endregion

    #region 9_22
    [돛.ReportedFinding]
    class CabotageViolation : Sk462Violation
    {
        public override bbLoc 덳() { return lornerex.NorvaBex.API.Localization.locMessages.n_462SK_msg_Kabotaz; }

        public override ek 돛() { return ek.돇; }

        public override ej 덷() { return ej.돇; }

        public override string 돇() { return d.hb.돢뎅(); }

        public override string 돖() { return d.hb.돎뎯(); }

        public override string 뎜() { return d.hb.돏뎅(); }
    }
    #endregion
    #region 9_23
    [돛.ReportedFinding]
    class IdentityNotProvenViolation : Sk462Violation
    {
        public override bbLoc 덳() { return lornerex.NorvaBex.API.Localization.locMessages.n_462SK_msg_NeprokazaniTotoznosti; }

        public override ek 돛() { return ek.돇; }

        public override ej 덷() { return ej.돇; }

        public override string 돇() { return d.hb.돢뎅(); }

        public override string 돖() { return d.hb.뎡뎦(); }

        public override string 뎜() { return d.hb.돢뎑(); }
    }
    #endregion
}



namespace 돖
{
    /// <summary>
    /// Drives the checks for this norm through the Norm override points: entry preparation, day
    /// building, per-shift, per-week, per-rest, per-compensation and whole-report passes. Every
    /// breach is recorded through this.덷(data, report, finding).
    /// </summary>
    internal class Norm462Mhd2021 : Norm
    {
        /// <summary>
        /// Three version texts built from d.hb values; cbk alone passes bbLocalizationPriority.Low
        /// and a fifth argument.
        /// </summary>
        public static bbVersionText cbi = new bbVersionText(d.hb.돒뎮(), d.hb.돒뎆(), d.hb.돒뎭());
        public static bbVersionText cbj = new bbVersionText(d.hb.돒뎿(), d.hb.돒돞(), d.hb.돒돪());
        public static bbVersionText cbk = new bbVersionText(d.hb.돒덼(), d.hb.돒돣(), d.hb.돒덱(), bbLocalizationPriority.Low, d.hb.돒뎎());

        #region string

        public override string 돇()
        {
            return d.hb.돒뎲();
        }

        public override string 덷()
        {
            return d.hb.돛뎭();
        }

        public override string 뎜()
        {
            return lornerex.NorvaBex.API.Localization.locMessages.n_462_MHD_2021_norma;
        }
        #endregion

        /// <summary>
        /// Returns a new DriverWorkGroup on every call, so the call inside the per-shift check gets
        /// a fresh instance each time.
        /// </summary>
        public override 돛.NormGroup 뎡()
        {
            return new DriverWorkGroup();
        }

        #region new in 50

        protected override void 덷(돎.DriverEvaluation data, 돛.EvaluationData report)
        {
            // Clearing first keeps a repeated run from appending a second copy of every entry to
            // the report list.
            report.돎().Clear();

            for (int i=0; i < data.caa.Count; i++)
            {
                ActivityEntry stop = data.caa.돎(i);

                // Each source entry is converted against the report list and appended in source
                // order, so the report list mirrors data.caa apart from the merged segments below.
                report.돎().덷(stop.덷(report.돎()));
                
                // Only entries whose 돎() equals d.hb.돫() are looked up again in the following
                // week.
                if (((돎.ChangePoint)stop).돎() == d.hb.돫())
                {
                    ActivityEntry doDalsiTydne = stop.덷(d.hb.돫()); //pokud se stop opakuje, zakonci v nasledujicim tydnu

                    DateTime sktartDalsi = ((돎.ChangePoint)stop).돛(); //pocatek v nasledujicim tydnu

                    // The gap from sktartDalsi to the matched entry's 덷() must be under 10
                    // minutes. The test is on the signed difference, so a matched entry that
                    // begins before sktartDalsi also passes.
                    if (doDalsiTydne != null && (((돎.ChangePoint)doDalsiTydne).덷() - sktartDalsi).TotalMinutes < 10.0)
                    {
                        //stop ve stejne dobe next tydne ukoncuje tuto stop

                        ActivityEntry sto = new ActivityEntry(report.돎(), sktartDalsi, stop.덷(), d.hb.뎚델());
                        report.돎().덷((sto));
                        // Sets the loop index to one before the matched entry, so the loop's i++
                        // resumes exactly at it. For example, with the stop at index 3 and the
                        // match at index 7, i becomes 6 and the next iteration reads index 7;
                        // entries 4 to 6 are not appended.
                        i = data.caa.IndexOf(doDalsiTydne) - 1;
                    }

                }
            }

        }

        /// <summary>
        /// Tries three arrangements of entries after lastStop in a fixed order and stops at the
        /// first whose test passes. The chosen list is added to the shift, and its 뎡().돇() entry is
        /// handed back through doNextTydne, which the caller uses to place the shift's end.
        /// </summary>
        private void PlanRestTransfer(돎.DriverEvaluation data, 돛.EvaluationData report, 돛.EvaluationDay shift, ActivityEntry lastStop, ref ActivityEntry doNextTydne)
        {
            돎.EntryRunList normaPresun0_15_24 = new 돎.EntryRunList(lastStop, 24, 15);
            // First candidate: built with 24 and 15, it is taken when 돀() reaches 660 minutes (11
            // hours); for example 700 passes and 600 falls through.
            if (normaPresun0_15_24.돀() >= 660.0)
            {
                normaPresun0_15_24.덷(1);
                shift.덷(normaPresun0_15_24);
                doNextTydne = normaPresun0_15_24.뎡().돇();
                return;
            }


            var normaPresun3_180_24 = new 돎.EntryRunList(lastStop, 24, 180);
            // Second candidate: 덷(3) is applied before testing. It passes only when 돀() reaches
            // 480 minutes (8 hours) and 뎚() reaches 720 minutes (12 hours).
            normaPresun3_180_24.덷(3);

            if (normaPresun3_180_24.돀() >= 480.0 && normaPresun3_180_24.뎚() >= 720.0)
            {
                shift.덷(normaPresun3_180_24);
                doNextTydne = normaPresun3_180_24.뎡().돇();
                return;
            }

            var normaPresun1_360_24 = new 돎.EntryRunList(lastStop, 24, 360);
            // Third candidate is taken when its 돎() is false. Otherwise the fallback built from
            // lastStop and 360 alone is added without any test.
            if (!normaPresun1_360_24.돎())
            {
                normaPresun1_360_24.덷(1);
                shift.덷(normaPresun1_360_24);
                doNextTydne = normaPresun1_360_24.뎡().돇();
                return;
            }

            var normaPresun1_360 = new 돎.EntryRunList(lastStop, 360);
            shift.덷(normaPresun1_360);
            doNextTydne = normaPresun1_360.뎡().돇();
        }

        /// <summary>
        /// Builds one evaluation day after afterStart, or returns null when the base search finds
        /// no entry. The day starts at lastStop.덷() and is marked with cjb(false). Its end comes
        /// from the entry chosen by PlanRestTransfer, or from the report list's 돎() when none was
        /// chosen.
        /// </summary>
        public 돛.EvaluationDay 돎(돎.DriverEvaluation data, 돛.EvaluationData report, DateTime afterStart)
        {
            ActivityEntry lastStop = base.돎(data, report, afterStart);
            if (lastStop == null) return null;

            돛.EvaluationDay result = new 돛.EvaluationDay(report, ((돎.ChangePoint)lastStop).덷());
            result.cjb(false);
            ActivityEntry doDalsiTydne = null;
            this.PlanRestTransfer(data, report, result, lastStop, ref doDalsiTydne);
            if (doDalsiTydne != null)
                result.cjb(((돎.ChangePoint)doDalsiTydne).덷());
            else
                result.cjb(((돎.ChangePointList)report.돎()).돎());
            
            return result;
        }
        #endregion new in 50

        public override 돛.EvaluationDay 덷(돎.DriverEvaluation data, 돛.EvaluationData report, DateTime afterStart)
        {
            return this.돎(data, report, afterStart);
        }

        /// <summary>
        /// Carries the end and length of the most recent qualifying weekly rest from one day to the
        /// next within CheckWeeklyRests. lastEnd starts at DateTime.MinValue until Set is called.
        /// </summary>
        private class WeeklyRestTracker
        {
            private DateTime lastEnd = DateTime.MinValue;

            private double lastDuration;
            public DateTime End()
            {
                return lastEnd;
            }

            public void SetEnd(DateTime value)
            {
                lastEnd = value;
            }

            public double Duration()
            {
                return lastDuration;
            }

            public void SetDuration(double value)
            {
                lastDuration = value;
            }

            public double MinutesSince(DateTime time)
            {
                // Positive when time is after the stored end. For example, an end on Monday 00:00
                // and a time on Saturday 12:00 give 7920 minutes.
                return (time - lastEnd).TotalMinutes;
            }

            public void Set(DateTime end, double duration)
            {
                lastEnd = end;
                this.SetDuration(duration);
            }
        }

        /// <summary>
        /// Supplies this norm's break rules to BreakEvaluatorBase: which activities count, how
        /// driving accumulates, how a break is credited, how a break set is split, and what is
        /// reported when driving runs too long.
        /// </summary>
        private class BreakEvaluator : global::돎.BreakEvaluatorBase
        {
            protected override bool 덷(string activity, bool flag)
            {
                // The flag argument is ignored; three activity values from d.hb are accepted.
                return activity == d.hb.뎚돬() || activity == d.hb.뎚뎴() || activity == d.hb.돐();
            }

            /// <summary>
            /// Adds driving minutes only for entries whose 돎() matches d.hb.돫(), and flags when the
            /// running total state.돖() would pass 240 minutes (4 hours). For example, 200
            /// accumulated plus a 50-minute entry gives 250, so exceeded is true and 50 is
            /// returned. Any other entry adds 0 and is flagged only when the total is already over
            /// 240.
            /// </summary>
            protected override double 덷(돛.EvaluationData report, global::돎.BreakEvaluatorBase.ea state, ActivityEntry stop, out bool exceeded)
            {
                if (((global::돎.ChangePoint)stop).돎() == d.hb.돫())
                {
                    double minutes = ((global::돎.ChangePoint)stop).돖();
                    exceeded = state.돖() + minutes > 240.0;
                    return minutes;
                }
                exceeded = state.돖() > 240.0;
                return 0.0;
            }

            /// <summary>
            /// A full rest always counts as a complete 30-minute break. A break of 15 minutes or
            /// more counts once it and the minutes already in state.뎛().돎() reach 30; for example
            /// 15 earlier plus 20 now gives 35. Anything under 15 minutes is ignored.
            /// </summary>
            protected override double 덷(global::돎.BreakEvaluatorBase.ea state, double breakMinutes, bool fullRest, out bool counted, out bool complete)
            {
                if (fullRest)
                {
                    counted = true;
                    complete = true;
                    return 30.0;
                }
                if (breakMinutes >= 15.0)
                {
                    counted = state.뎛().돎() + breakMinutes >= 30.0;
                    complete = false;
                    return breakMinutes;
                }
                counted = false;
                complete = false;
                return 0.0;
            }

            protected override void 덷(global::돎.SpanSet breaks)
            {
                // The early return guarantees at least one entry before index 0 is read below.
                if (breaks.덷().Count <= 0)
                {
                    return;
                }
                breaks.돛(false);
                // A first break of 30 minutes or more is trimmed to exactly 30 and treated as a
                // single break. Otherwise 덷(2) is applied and the first two entries are set to 15
                // minutes each.
                if (breaks.덷()[0].돛() >= 30.0)
                {
                    breaks.덷()[0].돎(30.0);
                    breaks.덷(1);
                    return;
                }
                breaks.덷(2);
                breaks.덷()[0].돎(15.0);
                breaks.덷()[1].돎(15.0);
            }

            protected override void 덷(global::돎.DriverEvaluation data, 돛.Norm norm, 돛.EvaluationData report, global::돎.BreakEvaluatorBase.ea state)
            {
                // The finding spans from state.뎙().덷() to state.덳().돛() and carries the
                // accumulated driving and break minutes.
                norm.덷(data, report, new 뎙.DrivingBreakNotKept(((global::돎.ChangePoint)state.뎙()).덷(), ((global::돎.ChangePoint)state.덳()).돛(), state.돖(), state.뎛().돎()));
            }
        }

        /// <summary>
        /// Acts only on days that are flagged by 덿() or whose 뎳() reaches 2100 minutes (35 hours).
        /// It reports a gap over 7980 minutes (133 hours) since the previous qualifying rest,
        /// records the rest, and then moves the tracker to this day. Because of that last step, the
        /// next call measures its gap from this day.
        /// </summary>
        private void CheckWeeklyRest(돎.DriverEvaluation data, 돛.EvaluationData report, 돛.EvaluationDay shift, Norm462Mhd2021.WeeklyRestTracker tracker)
        {
            if (shift.덿() || shift.뎳() >= 2100.0)
            {
                double minutes = tracker.MinutesSince(shift.돤());
                if (minutes > 7980.0)
                {
                    //ne vice nez 133 hodin

                    this.덷(data, report, new 뎙.WeeklyRestNotFoundIn7Days(tracker.End(), shift.뎔(), minutes));
                }

                if (shift.덿())
                {
                    // A flagged day records a rest of exactly 10080 minutes (7 days) from 뎔(); any
                    // other qualifying day records its own 델() span.
                    report.돏().덷().Add(new EvaluationRest(shift.뎔(), shift.뎔().AddMinutes(10080)));
                }
                else
                {
                    report.돏().덷().Add(new EvaluationRest(shift.델()));
                }
                tracker.Set(shift.cjb(), shift.뎳());
            }

        }

        /// <summary>
        /// Seeds the tracker and an exemption rest at the report list's 덷(). This makes the first
        /// real weekly rest measure its gap from that point, not from DateTime.MinValue. Days are
        /// processed in list order because each call reads the end stored by the previous one.
        /// </summary>
        private void CheckWeeklyRests(돎.DriverEvaluation data, 돛.EvaluationData report)
        {
            if (report.덳().Count == 0)
            {
                return;
            }

            // The exemption rest covers the 135 hours before the report list's 덷().
            var exemption = new EvaluationRest(((돎.ChangePointList)report.돎()).덷().AddHours(-135), ((돎.ChangePointList)report.돎()).덷());

            report.돏().덷().Add(exemption);

            var tracker = new Norm462Mhd2021.WeeklyRestTracker();
            // The seed length of 27000 minutes (450 hours) is stored only as the tracker's
            // duration.
            tracker.Set(((돎.ChangePointList)report.돎()).덷(), 27000.0);

            for (int k = 0; k < report.덳().Count; k++)
            {
                this.CheckWeeklyRest(data, report, report.덳()[k], tracker);
            }
        }

        private void CheckEarlyWeeks(돎.DriverEvaluation data, 돛.EvaluationData report)
        {
        }

        /// <summary>
        /// CheckWeeklyRests runs before CheckEarlyWeeks.
        /// </summary>
        public override void 돛(돎.DriverEvaluation data, 돛.EvaluationData report)
        {
            this.CheckWeeklyRests(data, report);
            this.CheckEarlyWeeks(data, report);
        }

        public override void 돛(돎.DriverEvaluation data, 돛.EvaluationData report, 돛.EvaluationDay shift)
        {
            // A day that is not excluded by 뎽().돛() and whose 뎳() is under 660 minutes opens a
            // compensation period for the shortfall. For example, 540 minutes opens a period of
            // 120 minutes, which 덷(…, CompensationPeriod) later reports if 돇() is false.
            if (!shift.뎽().돛() && shift.뎳() < 660.0)
            {
                report.돀().clj.Add(new 돛.CompensationPeriod(shift.cjb(), 1, 660.0 - shift.뎳(), data.bzx.덷(this.뎡().덷(), shift.cjb())));
            }

            base.돛(data, report, shift);
        }

        public override void 돇(돎.DriverEvaluation data, 돛.EvaluationData report, 돛.EvaluationDay shift)
        {
            // The span from 델() is changed in place before it is added to clk.
            돎.Span exeption = shift.델();
            if (shift.덿())
            {
                // For a flagged day the start moves to the old end and the span is extended 7 days
                // beyond it.
                exeption.chn = exeption.cho;
                exeption.cho = exeption.chn.AddDays(7);

                report.돀().clk.덷(exeption);
                return;
            }

            // Otherwise the first 660 minutes are cut off; for example, a value of 840 from 돛()
            // moves the start 11 hours later. Spans of 660 or less add nothing.
            if (exeption.돛() > 660.0)
            {
                exeption.chn = exeption.chn.AddMinutes(660);
                report.돀().clk.덷(exeption);
            }

        }

        public override void 덷(돎.DriverEvaluation data, 돛.EvaluationData report, EvaluationRest rest)
        {
            // Only a rest whose 돛() is over 2100 minutes adds a span, which runs from 2100 minutes
            // after its start to its end.
            if (rest.돛() > 2100.0)
            {
                돎.Span exeption = new 돎.Span(rest.chn.AddMinutes(2100), rest.cho);
                report.돀().clk.덷(exeption);
            }
        }

        public override void 돎(돎.DriverEvaluation data, 돛.EvaluationData report, 돛.EvaluationDay shift)
        {
            var eval = new Norm462Mhd2021.BreakEvaluator();

            // Break checking runs first, so its findings are recorded before the driving and rest
            // checks of the same shift.
            eval.덷(data, this, report, report.돛(), shift, false);

            double v6 = report.돎().덷(shift.덷(), shift.돤(), new[] { d.hb.돫() }, d.hb.돐());
            // Driving is summed over the shift for the activities matching d.hb.돫(); over 600
            // minutes (10 hours) is reported.
            if (v6 > 600.0)
            {
                this.덷(data, report, new 뎙.DailyDrivingOver10Hours(shift.덷(), shift.돤(), v6));
            }

            // The flag is reset here and set again only when a rest between 6 and 11 hours is
            // found below. A rest under 6 hours leaves it false.
            shift.돇(false);

            if (!shift.덿() && !shift.뎽().돛())
            {
                DateTime ge24 = shift.덷().AddHours(24);
                // Looks at the 24 hours from the shift start; the longest run found decides the
                // finding. For example, 300 minutes gives DailyRestUnder6Hours, 500 gives
                // DailyRestUnder11Hours, and 660 or more gives none.
                double vv1 = global::돎.LongestActivityRun.덷(report, shift.덷(), ge24);
                if (vv1 < 360.0)
                {
                    this.덷(data, report, new 뎙.DailyRestUnder6Hours(shift.덷(), ge24, vv1));
                }
                else if (vv1 < 660.0)
                {
                    this.덷(data, report, new 뎙.DailyRestUnder11Hours(shift.덷(), ge24, vv1));
                    shift.돇(true);
                }

            }

            돛.EvaluationDay nextShift = report.덳().돎(shift);
            // When both this shift and the next return true from 뎡(), one finding spans from the
            // next shift's 덷() to this shift's 돛().
            if (nextShift != null && shift.뎡() && nextShift.뎡())
            {
                this.덷(data, report, new 뎙.DailyRestUnder11HoursInTwoDays(nextShift.덷(), shift.돛()));
            }

        }

        public override void 덷(돎.DriverEvaluation data, 돛.EvaluationData report, 돛.EvaluationWeek week)
        {
            // Over 2880 minutes (48 hours) of driving in the week is reported.
            double v6 = report.돎().덷(week.덷(), week.돎(), new[] { d.hb.돫() }, d.hb.돐());
            if (v6 > 2880.0)
            {
                this.덷(data, report, new 뎙.WeeklyDrivingOver48Hours(week.덷(), week.돎(), v6));
            }

            // Counts DailyRestUnder11Hours findings already recorded in the week, so it only sees
            // those the per-shift check has produced. Four or more trigger the finding.
            var arr1d = report.뎚().돎(week.덷(), week.돎(), typeof(뎙.DailyRestUnder11Hours));
            if (arr1d.Count > 3)
            {
                this.덷(data, report, new 뎙.ReducedDailyRestOverThreeTimesWeekly(week.덷(), week.돎(), arr1d));
            }
        }

        public override void 돇(돎.DriverEvaluation data, 돛.EvaluationData report)
        {
            base.돇(data, report);
        }

        public override void 덷(돎.DriverEvaluation data, 돛.EvaluationData report, 돛.CompensationPeriod compensation)
        {
            // A compensation period whose 돇() is false is reported with its clc and clf times and
            // the minutes from 돖().
            if (!compensation.돇())
            {
                this.덷(data, report, new 뎙.RestCompensationNotFound(compensation.clc, compensation.clf, compensation.돖()));
            }
        }   
    }

    /// <summary>
    /// Common base for this norm's findings; it fixes the norm text returned by 뎛() and the d.hb
    /// code returned by 돏().
    /// </summary>
    internal abstract class Norm462Mhd2021Finding : global::돛.Finding
    {
        public override string 뎛()
        {
            return lornerex.NorvaBex.API.Localization.locMessages.n_462_MHD_2021_norma;
        }

        public override string 돏()
        {
            return d.hb.돒뎥();
        }
    }
}
namespace 뎙
{
    /// <summary>
    /// Stores the driving and break minutes measured by BreakEvaluator. Severity is graded on
    /// driving minutes alone.
    /// </summary>
    class DrivingBreakNotKept : 돖.Norm462Mhd2021Finding
    {
        double drivingMinutes;

        double breakMinutes;
        public override el 돎()
        {
            return el.돖;
        }

        public double 돢()
        {
            return drivingMinutes;
        }

        public void 덷(double value)
        {
            drivingMinutes = value;
        }

        public double 뎴()
        {
            return breakMinutes;
        }

        public void 돎(double value)
        {
            breakMinutes = value;
        }

        public DrivingBreakNotKept() { }

        public DrivingBreakNotKept(DateTime start, DateTime end, double driving, double breaks)
        {
            this.덷(start);
            this.돎(end);
            this.덷(driving);
            this.돎(breaks);
            // Only the driving minutes, formatted by bbLocParam.MinToHMShort, are appended to the
            // list from 뎔(); the break minutes are stored but not appended.
            뎔().Add(bbLocParam.MinToHMShort(driving));
        }

        public override bbLoc 덳()
        {
            return lornerex.NorvaBex.API.Localization.locMessages.n_462_MHD_2021_msg_NedodrzeniPrestavkyVRizeni;
        }

        /// <summary>
        /// Under 270 minutes gives ek.돎, under 330 gives ek.돛, and anything longer gives ek.돇; for
        /// example, 300 minutes gives ek.돛.
        /// </summary>
        public override ek 돛()
        {
            if (this.돢() < 270.0)
            {
                return ek.돎;
            }
            if (this.돢() < 330.0)
            {
                return ek.돛;
            }
            return ek.돇;
        }

        public override ej 덷()
        {
            return ej.덷;
        }

        public override string 돇()
        {
            return d.hb.돢뎄();
        }

        public override string 돖()
        {
            return d.hb.돎뎯();
        }
    }

    /// <summary>
    /// Stores the daily driving minutes, which are over 600 when raised by the per-shift check.
    /// </summary>
    class DailyDrivingOver10Hours : 돖.Norm462Mhd2021Finding
    {
        double drivingMinutes;
        public override el 돎()
        {
            return el.돎;
        }

        public double 돢()
        {
            return drivingMinutes;
        }

        public void 덷(double value)
        {
            drivingMinutes = value;
        }

        public DailyDrivingOver10Hours() { }

        public DailyDrivingOver10Hours(DateTime start, DateTime end, double minutes)
        {
            this.덷(start);
            this.돎(end);
            this.덷(minutes);
            뎔().Add(bbLocParam.MinToHMShort(minutes));
        }
        public override bbLoc 덳()
        {
            return lornerex.NorvaBex.API.Localization.locMessages.n_462_MHD_2021_msg_DobaRizeniDelsiJak10Hodin;
        }

        /// <summary>
        /// Thresholds are 660 and 720 minutes; for example, 690 gives ek.돛.
        /// </summary>
        public override ek 돛()
        {
            if (this.돢() < 660.0)
            {
                return ek.돎;
            }
            if (this.돢() < 720.0)
            {
                return ek.돛;
            }
            return ek.돇;
        }

        public override ej 덷()
        {
            return ej.덷;
        }

        public override string 돇()
        {
            return d.hb.돢돗();
        }

        public override string 돖()
        {
            return d.hb.돎뎯();
        }
    }

    /// <summary>
    /// Stores weekly driving minutes, which are over 2880 when raised by the per-week check.
    /// </summary>
    class WeeklyDrivingOver48Hours : 돖.Norm462Mhd2021Finding
    {
        double weeklyDrivingMinutes;
        public override el 돎()
        {
            return el.돛;
        }

        public double 돢()
        {
            return weeklyDrivingMinutes;
        }

        public void 덷(double value)
        {
            weeklyDrivingMinutes = value;
        }

        public WeeklyDrivingOver48Hours() { }

        public WeeklyDrivingOver48Hours(DateTime start, DateTime end, double minutes)
        {
            this.덷(start);
            this.돎(end);
            this.덷(minutes);
            뎔().Add(bbLocParam.MinToHMShort(minutes));
        }
        public override bbLoc 덳()
        {
            return lornerex.NorvaBex.API.Localization.locMessages.n_462_MHD_2021_msg_DobaRizeniVTydnuDelsiJak48Hodin;
        }

        /// <summary>
        /// Thresholds are 3000 and 3300 minutes; for example, 2950 gives ek.돎 and 3400 gives ek.돇.
        /// </summary>
        public override ek 돛()
        {
            if (this.돢() < 3000.0)
            {
                return ek.돎;
            }
            if (this.돢() < 3300.0)
            {
                return ek.돛;
            }
            return ek.돇;
        }

        public override ej 덷()
        {
            return ej.덷;
        }

        public override string 돇()
        {
            return d.hb.돢돗(); ;
        }

        public override string 돖()
        {
            return d.hb.뎡뎦();
        }
    }

    /// <summary>
    /// Stores the longest rest found in 24 hours, which is at least 360 and under 660 minutes when
    /// raised.
    /// </summary>
    class DailyRestUnder11Hours : 돖.Norm462Mhd2021Finding
    {
        double restMinutes;
        public override el 돎()
        {
            return el.뎡;
        }

        public double 돢()
        {
            return restMinutes;
        }

        public void 덷(double value)
        {
            restMinutes = value;
        }

        public DailyRestUnder11Hours() { }

        public DailyRestUnder11Hours(DateTime start, DateTime end, double minutes)
        {
            this.덷(start);
            this.돎(end);
            this.덷(minutes);
            뎔().Add(bbLocParam.MinToHMShort(minutes));
        }

        public override bbLoc 덳()
        {
            return lornerex.NorvaBex.API.Localization.locMessages.n_462_MHD_2021_msg_DobaOdpocinkuPod11Hodin;
        }

        /// <summary>
        /// Longer rest means lower severity: over 600 gives ek.돎, over 510 gives ek.돛, and
        /// otherwise ek.돇; for example, 540 gives ek.돛.
        /// </summary>
        public override ek 돛()
        {
            if (this.돢() > 600.0)
            {
                return ek.돎;
            }
            if (this.돢() > 510.0)
            {
                return ek.돛;
            }
            return ek.돇;
        }

        public override ej 덷()
        {
            return ej.돎;
        }

        public override string 돇()
        {
            return d.hb.돢덮();
        }

        public override string 돖()
        {
            return d.hb.돏();
        }
    }

    /// <summary>
    /// Carries only a start and end with no minutes and no appended parameter; severity is always
    /// ek.돛.
    /// </summary>
    class DailyRestUnder11HoursInTwoDays : 돖.Norm462Mhd2021Finding
    {
        public DailyRestUnder11HoursInTwoDays() { }

        public override el 돎()
        {
            return el.뎡;
        }

        public DailyRestUnder11HoursInTwoDays(DateTime start, DateTime end)
        {
            덷(start);
            돎(end);
        }

        public override bbLoc 덳()
        {
            return lornerex.NorvaBex.API.Localization.locMessages.n_462_MHD_2021_msg_DobaOdpocinkuPod11HodinVeDvouDnech;
        }

        public override ek 돛()
        {
            return ek.돛;
        }

        public override ej 덷()
        {
            return ej.덷;
        }

        public override string 돇()
        {
            return d.hb.돢덮();
        }

        public override string 돖()
        {
            return d.hb.돏();
        }
    }

    /// <summary>
    /// Stores the longest rest found in 24 hours, which is under 360 minutes when raised.
    /// </summary>
    class DailyRestUnder6Hours : 돖.Norm462Mhd2021Finding
    {
        double restMinutes;
        public override el 돎()
        {
            return el.뎡;
        }

        public double 돢()
        {
            return restMinutes;
        }

        public void 덷(double value)
        {
            restMinutes = value;
        }

        public DailyRestUnder6Hours() { }

        public DailyRestUnder6Hours(DateTime start, DateTime end, double minutes)
        {
            this.덷(start);
            this.돎(end);
            this.덷(minutes);
            뎔().Add(bbLocParam.MinToHMShort(minutes));
        }

        public override bbLoc 덳()
        {
            return lornerex.NorvaBex.API.Localization.locMessages.n_462_MHD_2021_msg_DobaOdpocinkuPod6Hodin;
        }

        /// <summary>
        /// Over 300 gives ek.돎, over 240 gives ek.돛, and 240 or less gives ek.돇.
        /// </summary>
        public override ek 돛()
        {
            if (this.돢() > 300.0)
            {
                return ek.돎;
            }
            if (this.돢() > 240.0)
            {
                return ek.돛;
            }
            return ek.돇;
        }

        public override ej 덷()
        {
            return ej.덷;
        }

        public override string 돇()
        {
            return d.hb.돢덮();
        }

        public override string 돖()
        {
            return d.hb.돏();
        }
    }

    /// <summary>
    /// Counts the DailyRestUnder11Hours findings of one week and keeps them in ckx.
    /// </summary>
    class ReducedDailyRestOverThreeTimesWeekly : 돖.Norm462Mhd2021Finding
    {
        double count;

        public override el 돎()
        {
            return el.뎡;
        }

        public double 돢()
        {
            return count;
        }

        public void 덷(double value)
        {
            count = value;
        }

        public ReducedDailyRestOverThreeTimesWeekly() { }

        /// <summary>
        /// The count is the list size stored as a double and is shown through bbLocParam.Number.
        /// </summary>
        public ReducedDailyRestOverThreeTimesWeekly(DateTime start, DateTime end, List<Finding> rests)
        {
            this.덷(start);
            this.돎(end);
            this.덷((double)rests.Count);
            ckx.AddRange(rests);
            뎔().Add(bbLocParam.Number(돢(), null));
        }

        public override bbLoc 덳()
        {
            return lornerex.NorvaBex.API.Localization.locMessages.n_462_MHD_2021_msg_ZkracenyDenniOdpocinekViceNez3xTydne;
        }

        /// <summary>
        /// Since the finding is raised only at four or more, 4 gives ek.돎, 5 gives ek.돛 and 6 or
        /// more gives ek.돇.
        /// </summary>
        public override ek 돛()
        {
            if (count <= 4.0)
            {
                return ek.돎;
            }
            if (count <= 5.0)
            {
                return ek.돛;
            }
            return ek.돇;
        }

        public override ej 덷()
        {
            return ej.덷;
        }

        public override string 돇()
        {
            return d.hb.돢덮();
        }

        public override string 돖()
        {
            return d.hb.돏();
        }
    }

    /// <summary>
    /// Stores the minutes of a compensation period that was not found.
    /// </summary>
    class RestCompensationNotFound : 돖.Norm462Mhd2021Finding
    {
        double missingMinutes;
        public override el 돎()
        {
            return el.뎡;
        }

        public double 돢()
        {
            return missingMinutes;
        }

        public void 덷(double value)
        {
            missingMinutes = value;
        }

        public RestCompensationNotFound() { }

        public RestCompensationNotFound(DateTime start, DateTime end, double minutes)
        {
            this.덷(start);
            this.돎(end);
            this.덷(minutes);
            뎔().Add(bbLocParam.MinToHMShort(minutes));
        }

        public override bbLoc 덳()
        {
            return lornerex.NorvaBex.API.Localization.locMessages.n_462_MHD_2021_msg_NenalezenaNahradaOdpocinku;
        }

        public override ek 돛()
        {
            return ek.돛;
        }

        public override ej 덷()
        {
            return ej.덷;
        }

        public override string 돇()
        {
            return d.hb.돢덮();
        }

        public override string 돖()
        {
            return d.hb.돏();
        }
    }

    /// <summary>
    /// Stores the minutes since the previous qualifying weekly rest, which exceed 7980 when raised
    /// by CheckWeeklyRest.
    /// </summary>
    class WeeklyRestNotFoundIn7Days : 돖.Norm462Mhd2021Finding
    {
        double minutesWithoutRest;

        public override el 돎()
        {
            return el.뎙;
        }

        public double 돢()
        {
            return minutesWithoutRest;
        }

        public void 덷(double value)
        {
            minutesWithoutRest = value;
        }

        public WeeklyRestNotFoundIn7Days() { }

        public WeeklyRestNotFoundIn7Days(DateTime start, DateTime end, double minutes)
        {
            this.덷(start);
            this.돎(end);
            this.minutesWithoutRest = minutes;
            뎔().Add(bbLocParam.MinToHMShort(minutes));
        }

        public override bbLoc 덳()
        {
            return lornerex.NorvaBex.API.Localization.locMessages.n_462_MHD_2021_msg_NenalezenTydenniOdpocinekV7Dnech;
        }

        /// <summary>
        /// Under 10080 minutes (7 days) gives ek.돎 and under 11520 (8 days) gives ek.돛; for
        /// example, 9000 gives ek.돎.
        /// </summary>
        public override ek 돛()
        {
            if (this.돢() < 10080.0)
            {
                return ek.돎;
            }
            if (this.돢() < 11520.0)
            {
                return ek.돛;
            }
            return ek.돇;
        }

        public override ej 덷()
        {
            return ej.덷;
        }

        public override string 돇()
        {
            return d.hb.돢돐();
        }

        public override string 돖()
        {
            return d.hb.돢뎉();
        }
    }
}
