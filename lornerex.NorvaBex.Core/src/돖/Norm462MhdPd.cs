/*
 * Evaluates one working-time norm against data merged from every source whose group is
 * DriverWorkGroup. 덷(context, target) rebuilds the target's timeline in target.돎(), and 돎(context,
 * target) rebuilds its shift list. The per-shift, per-week and averaging checks then read the
 * timeline that 덷 wrote. Each shift's counted work picks one of two nested break evaluators.
 * Weekly totals and a 17-week moving average are compared with fixed minute limits. Every
 * violation is reported as a Norm462MhdPdViolation subclass through the inherited 덷(context,
 * target, finding).
 */
using System;
using lornerex.App;
using lornerex.App.Localization;
using lornerex.NorvaBex.API.Localization;

namespace 돖
{
    class Norm462MhdPd : 돛.Norm
    {
        /// <summary>
        /// Shared version text for the norm, built from d.hb values with Czech localization
        /// priority.
        /// </summary>
        public static bbVersionText cbw = new bbVersionText(d.hb.돒돥(), d.hb.돒돣(), d.hb.돒돉(), bbLocalizationPriority.CZ, d.hb.돒돑());


        /// <summary>
        /// Break evaluator for shifts whose counted minutes are 540 or fewer. The base class drives
        /// it through these overrides. It requires 30 minutes of break, which may be split into two
        /// 15-minute parts.
        /// </summary>
        private class BreakRuleUpTo9Hours : global::돎.BreakEvaluatorBase
        {
            protected override bool 덷(string activity, bool flag)
            {
                // Records of these three kinds count as break time for the evaluator; the flag is
                // ignored.
                return activity == d.hb.뎚뎴() || activity == d.hb.돐() || activity == d.hb.뎚돆();
            }

            /// <summary>
            /// Work records of the three listed kinds add their length and set limitReached once
            /// the running total in state.돖() would pass 360. Other records add 0 and only report
            /// whether the total is already past 360. For example, 340 plus a 30-minute record
            /// gives 370, so the limit is reached.
            /// </summary>
            protected override double 덷(돛.EvaluationData target, global::돎.BreakEvaluatorBase.ea state, ActivityEntry record, out bool limitReached)
            {
                if (((global::돎.ChangePoint)record).돎() == d.hb.돗() || ((global::돎.ChangePoint)record).돎() == d.hb.돫() || ((global::돎.ChangePoint)record).돎() == d.hb.뎚델())
                {
                    double num = ((global::돎.ChangePoint)record).돖();
                    limitReached = state.돖() + num > 360;
                    return ((global::돎.ChangePoint)record).돖();
                }
                else
                {
                    limitReached = state.돖() > 360;
                    return 0;
                }
            }

            /// <summary>
            /// Maps one break to the credit it earns. A forced break is credited 30 and accepted as
            /// complete. A break of 30 or more is accepted as 30. A break of 15 to 29 counts 15,
            /// accepted only if state.뎛().돎() already holds at least 15. Anything shorter earns
            /// nothing; e.g. a 20-minute break returns 15.
            /// </summary>
            protected override double 덷(global::돎.BreakEvaluatorBase.ea state, double breakLength, bool forced, out bool accepted, out bool complete)
            {
                if (forced)
                {
                    accepted = true;
                    complete = true;
                    return 30;
                }
                else if (breakLength >= 30)
                {
                    accepted = true;
                    complete = false;
                    return 30;
                }
                else if (breakLength >= 15)
                {
                    accepted = (state.뎛().돎() >= 15);
                    complete = false;
                    return 15;
                }
                else
                {
                    accepted = false;
                    complete = false;
                    return 0;
                }
            }

            /// <summary>
            /// Zero or one break is left as it is. Otherwise, if the first break after 돛(false) is
            /// 30 or more, only one break is kept. If not, two are kept and the second is set to
            /// 15.
            /// </summary>
            protected override void 덷(global::돎.SpanSet breaks)
            {
                if (breaks.덷().Count <= 1)
                {
                    return;
                }

                breaks.돛(false);
                if (breaks.덷()[0].돛() >= 30)
                {
                    breaks.덷(1);
                    return;
                }

                breaks.덷(2);
                breaks.덷()[1].돎(15);
            }

            /// <summary>
            /// Reports a missing break spanning from the start of state.뎙() to the end of
            /// state.덳(), carrying the minutes accumulated in state.돖().
            /// </summary>
            protected override void 덷(global::돎.DriverEvaluation context, 돛.Norm norm, 돛.EvaluationData target, global::돎.BreakEvaluatorBase.ea state)
            {
                norm.덷(context, target, new 뎙.MissingBreakShiftUnder9Hours(((global::돎.ChangePoint)state.뎙()).덷(), ((global::돎.ChangePoint)state.덳()).돛(), state.돖()));
            }
        }

        /// <summary>
        /// Break evaluator for shifts over 540 counted minutes; same work counting as the shorter
        /// rule, but it requires 45 minutes of break, built from 45, 30 plus 15, or three 15s.
        /// </summary>
        private class BreakRuleOver9Hours : global::돎.BreakEvaluatorBase
        {
            protected override bool 덷(string activity, bool flag)
            {
                return activity == d.hb.뎚뎴() || activity == d.hb.돐() || activity == d.hb.뎚돆();
            }

            protected override double 덷(돛.EvaluationData target, global::돎.BreakEvaluatorBase.ea state, ActivityEntry record, out bool limitReached)
            {
                if (((global::돎.ChangePoint)record).돎() == d.hb.돗() || ((global::돎.ChangePoint)record).돎() == d.hb.돫() || ((global::돎.ChangePoint)record).돎() == d.hb.뎚델())
                {
                    double num = ((global::돎.ChangePoint)record).돖();
                    limitReached = state.돖() + num > 360;
                    return ((global::돎.ChangePoint)record).돖();
                }
                else
                {
                    limitReached = state.돖() > 360;
                    return 0;
                }
            }

            /// <summary>
            /// A forced or 45-minute-or-longer break counts 45. A 30 to 44 minute break counts 30
            /// and is accepted only after at least 15 minutes already credited. A 15 to 29 minute
            /// break counts 15 and needs at least 30 credited. For example, 15 then 30 is accepted
            /// on the second break.
            /// </summary>
            protected override double 덷(global::돎.BreakEvaluatorBase.ea state, double breakLength, bool forced, out bool accepted, out bool complete)
            {
                if (forced)
                {
                    accepted = true;
                    complete = true;
                    return 45;
                }
                else if (breakLength >= 45)
                {
                    accepted = true;
                    complete = false;
                    return 45;
                }
                else if (breakLength >= 30)
                {
                    accepted = (state.뎛().돎() >= 15);
                    complete = false;
                    return 30;
                }
                else if (breakLength >= 15)
                {
                    accepted = (state.뎛().돎() >= 30);
                    complete = false;
                    return 15;
                }
                else
                {
                    accepted = false;
                    complete = false;
                    return 0;
                }
            }

            /// <summary>
            /// With two or more breaks, a first break of 45 or more keeps one. If the first two sum
            /// to 45 or more, two are kept and the second becomes 15 when the first is at least 30.
            /// Otherwise three are kept, each set to 15; e.g. 20 plus 20 is 40, so three.
            /// </summary>
            protected override void 덷(global::돎.SpanSet breaks)
            {
                if (breaks.덷().Count <= 1)
                {
                    return;
                }

                breaks.돛(false);
                if (breaks.덷()[0].돛() >= 45)
                {
                    breaks.덷(1);
                    return;
                }

                if (breaks.덷()[0].돛() + breaks.덷()[1].돛() >= 45)
                {
                    breaks.덷(2);
                    if (breaks.덷()[0].돛() >= 30)
                    {
                        breaks.덷()[1].돎(15);
                    }
                    return;
                }

                breaks.덷(3);
                breaks.덷()[0].돎(15);
                breaks.덷()[1].돎(15);
                breaks.덷()[2].돎(15);
            }

            protected override void 덷(global::돎.DriverEvaluation context, 돛.Norm norm, 돛.EvaluationData target, global::돎.BreakEvaluatorBase.ea state)
            {
                norm.덷(context, target, new 뎙.MissingBreakShiftOver9Hours(((global::돎.ChangePoint)state.뎙()).덷(), ((global::돎.ChangePoint)state.덳()).돛(), state.돖()));
            }
        }

        /// <summary>
        /// Number of weeks in the moving-average window passed to MovingAverageStretches in 돇.
        /// </summary>
        private const int AveragingWeeks = 17;

        public override string 돇()
        {
            return d.hb.돒뎋();
        }

        public override string 덷()
        {
            return d.hb.돛뎭();
        }

        public override string 뎜()
        {
            return (string)locMessages.n_462_MHD_PD_norma;
        }

        public override 돛.NormGroup 뎡()
        {
            return new WorkingTimeGroup();
        }

        /// <summary>
        /// Rebuilds the work and break timeline from every source of type DriverWorkGroup, then appends the
        /// unflagged periods.
        /// </summary>
        protected override void 덷(돎.DriverEvaluation context, 돛.EvaluationData target)
        {
            // Work segments from all qualifying sources are gathered in one SpanSet before the
            // target's entries are cleared.
            돎.SpanSet segments = new 돎.SpanSet();
            foreach (돛.EvaluationData item in context.덳())
            {
                if ((item.덷().뎡() is DriverWorkGroup))
                {
                    ActivityEntry segmentStart = null;
                    foreach (ActivityEntry current in item.돎())
                    {
                        // A segment opens at the first record not of kind 돐, 돋 or 뎚뎴. segmentStart
                        // is local to each source, so segments never cross sources.
                        if (segmentStart == null && ((돎.ChangePoint)current).돎() != d.hb.돐() && ((돎.ChangePoint)current).돎() != d.hb.돋() && ((돎.ChangePoint)current).돎() != d.hb.뎚뎴())
                        {
                            segmentStart = current;
                        }
                        // An open segment closes at a 돐 record of at least 15 minutes or at any 돋
                        // or 뎚뎴 record. A shorter 돐 leaves it open. A segment still open when a
                        // source's records end is not added.
                        if (segmentStart != null && (((돎.ChangePoint)current).돎() == d.hb.돐() && ((돎.ChangePoint)current).돖() >= 15 || (((돎.ChangePoint)current).돎() == d.hb.돋() || ((돎.ChangePoint)current).돎() == d.hb.뎚뎴())))
                        {
                            segments.덷(new 돎.Span(((돎.ChangePoint)segmentStart).덷(), ((돎.ChangePoint)current).덷()));
                            segmentStart = null;
                        }
                    }
                }
            }
            // Clearing here drops any earlier entries, so the timeline holds only what the next
            // loops write.
            target.돎().Clear();
            segments.돛(true);
            foreach (돎.Span segment in segments.덷())
            {
                // Each segment becomes two entries: a 돗 entry at its start and a flagged 돐 entry
                // at its end, both keyed to the segment start.
                target.돎().덷(segment.chn, segment.chn, d.hb.돗(), false);
                target.돎().덷(segment.cho, segment.chn, d.hb.돐(), true);
            }
            foreach (돛.EvaluationData item in context.덳())
            {
                if ((item.덷().뎡() is DriverWorkGroup))
                {
                    foreach (CountedBreak period in item.돛().덷())
                    {
                        // Only periods whose 돎() is false are added, as 뎚돆 entries paired with a
                        // flagged 돐 entry in the same shape as segments.
                        if (!period.돎())
                        {
                            target.돎().덷(period.chn, period.chn, d.hb.뎚돆(), false);
                            target.돎().덷(period.cho, period.chn, d.hb.돐(), true);
                        }
                    }
                }
            }
            target.돎().덷(true);
        }

        /// <summary>
        /// Copies every shift of type-DriverWorkGroup sources into the target, replacing any existing shifts.
        /// </summary>
        public override void 돎(돎.DriverEvaluation context, 돛.EvaluationData target)
        {
            // Shifts are replaced, not merged with existing ones.
            target.덳().Clear();
            돎.SpanSet shifts = new 돎.SpanSet();
            foreach (돛.EvaluationData item in context.덳())
            {
                if ((item.덷().뎡() is DriverWorkGroup))
                {
                    foreach (돛.EvaluationDay shift in item.덳())
                    {
                        shifts.덷(new 돎.Span(shift.덷(), shift.돤()));
                    }
                }
            }
            foreach (돎.Span range in shifts.덷())
            {
                // Each collected range becomes a new shift marked with 덷(true), starting at chn
                // and ending at cho.
                돛.EvaluationDay shift = new 돛.EvaluationDay(target, range.chn);
                shift.cjb(range.cho);
                shift.덷(true);
                target.덳().Add(shift);
            }
        }

        /// <summary>
        /// This norm adds nothing in this step.
        /// </summary>
        public override void 돛(돎.DriverEvaluation context, 돛.EvaluationData target)
        {
        }

        /// <summary>
        /// Sets the night window for a day: it starts at 22:00 on the previous day. After the
        /// cutoff date in the code it ends at 06:00 on the day, and otherwise at 05:00. The day's
        /// time of day is discarded when the bounds are built. The comparison is strict, so a day
        /// equal to the cutoff ends at 05:00. It returns true on both paths.
        /// </summary>
        protected override bool 덷(DateTime day, out DateTime nightStart, out DateTime nightEnd)
        {
            if (day > new DateTime(2013, 1, 1))
            {
                nightStart = day.AddDays(-1);
                nightStart = new DateTime(nightStart.Year, nightStart.Month, nightStart.Day, 22, 0, 0);
                nightEnd = day;
                nightEnd = new DateTime(nightEnd.Year, nightEnd.Month, nightEnd.Day, 6, 0, 0);
                return true;
            }

            nightStart = day.AddDays(-1);
            nightStart = new DateTime(nightStart.Year, nightStart.Month, nightStart.Day, 22, 0, 0);
            nightEnd = day;
            nightEnd = new DateTime(nightEnd.Year, nightEnd.Month, nightEnd.Day, 5, 0, 0);
            return true;
        }

        public override void 돎(돎.DriverEvaluation context, 돛.EvaluationData target, 돛.EvaluationDay shift)
        {
            // Counts the shift's minutes of kinds 돫, 돗 and 뎚델 in the timeline that 덷 built.
            double num = target.돎().덷(shift.덷(), shift.돤(), new[]
            {
                d.hb.돫(),
                d.hb.돗(),
                d.hb.뎚델()
            }, d.hb.돐());

            // The boundary is inclusive: 540 counted minutes use the 30-minute rule, and 541 use
            // the 45-minute rule.
            돎.BreakEvaluatorBase breakRule = ((num <= 540) ? new Norm462MhdPd.BreakRuleUpTo9Hours() : new Norm462MhdPd.BreakRuleOver9Hours());

            // Runs the chosen evaluator over this shift with target.돛() as its input; violations
            // come back through this norm.
            breakRule.덷(context, this, target, target.돛(), shift, false);
        }

        public override void 덷(돎.DriverEvaluation context, 돛.EvaluationData target, 돛.EvaluationWeek week)
        {
            // Only 돗 entries count toward the weekly total.
            double num = target.돎().덷(week.덷(), week.돎(), new[]
            {
                d.hb.돗()
            }, d.hb.돐());
            // A total of exactly 3600 passes; 3601 raises the weekly finding.
            if (num > 60 * 60)
            {
                this.덷(context, target, new 뎙.WeeklyWorkingTimeOver60Hours(week.덷(), week.돎(), num));
            }
        }

        public override void 돇(돎.DriverEvaluation context, 돛.EvaluationData target)
        {
            base.돇(context, target);
            // After the base pass, stretches are sought over 17 weeks against 2880 minutes of 돗
            // work (48 × 60). Each returned stretch becomes one finding, graded later at 2940 and
            // 3120.
            foreach ((DateTime Start, DateTime End, double Minutes) item in global::돎.MovingAverageStretches.덷(target, AveragingWeeks, 48 * 60, new[]
            {
                d.hb.돗()
            }))
            {
                this.덷(context, target, new 뎙.AverageWorkingTimeOver48Hours(item.Start, item.End, item.Minutes));
            }
        }
    }
}
