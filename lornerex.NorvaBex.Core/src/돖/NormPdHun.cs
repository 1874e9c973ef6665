/*
 * Rebuilds the evaluation data's entry list and its days from the context, then checks them
 * against fixed limits. The protected 덷 turns each run of context.caa entries into a 돗 and 돐 entry
 * pair, where a run ends at a d.hb.돐() or d.hb.돋() entry, and it adds the blocks of
 * DriverWorkGroup periods. The method 돎 copies those periods' day spans into new EvaluationDay
 * objects. Each day is checked against 600 and gets one of two nested break evaluators chosen by a
 * 540 threshold. Each week is checked against 3600, and the whole data against a 17-week average
 * of 48 * 60.
 */
using 덳;

namespace 돖;

class NormPdHun : global::돛.Norm
{
    public static lornerex.App.bbVersionText cgm = new lornerex.App.bbVersionText(d.hb.돔덱(), d.hb.돒뎾(), d.hb.돔뎎());
    public static lornerex.App.bbVersionText cgn = new lornerex.App.bbVersionText(d.hb.돔뎋(), d.hb.돒돣(), d.hb.돔돥(), lornerex.App.Localization.bbLocalizationPriority.LOWER_WITH_NOTE, d.hb.돔돉());

    /// <summary>
    /// Holds the same value as the 17 passed to MovingAverageStretches.덷 in 돇.
    /// </summary>
    private const int ReferenceWeeks = 17;

    public override string 돇() { return d.hb.돔덼(); }
    public override string 덷() { return d.hb.뎓뎴(); }
    public override bool 돎() { return true; }
    public override string 뎜() { return (string)lornerex.NorvaBex.API.Localization.locMessages.n_PD_HUN_norma; }
    public override 돛.NormGroup 뎡() { return new WorkingTimeGroup(); }

    protected override void 덷(돎.DriverEvaluation context, 돛.EvaluationData data)
    {
        돎.SpanSet intervals = new 돎.SpanSet();
        // start holds the entry that opened the current run, or null between runs.
        ActivityEntry? start = null;
        foreach (ActivityEntry entry in context.caa)
        {
            if (start == null)
            {
                // An entry that opens a run cannot also close it, since its 돎() value is neither 돐
                // nor 돋; a run still open after the last entry adds no interval.
                if (((돎.ChangePoint)entry).돎() != d.hb.돐() && ((돎.ChangePoint)entry).돎() != d.hb.돋())
                {
                    start = entry;
                }
            }
            if (start != null)
            {
                if (((돎.ChangePoint)entry).돎() == d.hb.돐() || ((돎.ChangePoint)entry).돎() == d.hb.돋())
                {
                    // Example: two entries that are neither 돐 nor 돋, at 08:00 and 09:00, then a 돐
                    // entry at 11:30, give one span from 08:00 to 11:30, because the middle entry
                    // neither closes nor restarts the run.
                    intervals.덷(new 돎.Span(((돎.ChangePoint)start).덷(), ((돎.ChangePoint)entry).덷()));
                    start = null;
                }
            }
        }

        // Clearing first leaves the list holding only the entries added below.
        data.돎().Clear();
        intervals.돛(true);
        foreach (돎.Span interval in intervals.덷())
        {
            // Each span becomes two entries, one at chn with d.hb.돗() and false, and one at cho
            // with d.hb.돐() and true, both given chn as their second argument.
            data.돎().덷(interval.chn, interval.chn, d.hb.돗(), false);
            data.돎().덷(interval.cho, interval.chn, d.hb.돐(), true);
        }

        foreach (돛.EvaluationData period in context.덳())
        {
            // Only periods of type DriverWorkGroup add their non-flagged blocks as extra marked spans.
            if (period.덷().뎡() is DriverWorkGroup)
            {
                foreach (CountedBreak block in period.돛().덷())
                {
                    if (!block.돎())
                    {
                        data.돎().덷(block.chn, block.chn, d.hb.뎚돆(), false);
                        data.돎().덷(block.cho, block.chn, d.hb.돐(), true);
                    }
                }
            }
        }
        data.돎().덷(true);
    }

    public override void 돎(돎.DriverEvaluation context, 돛.EvaluationData data)
    {
        // Existing days are cleared, so each call rebuilds them from the periods instead of adding
        // to earlier results.
        data.덳().Clear();

        // Shifts from every DriverWorkGroup period are gathered into one collection before a shift is made per
        // interval.
        돎.SpanSet intervals = new 돎.SpanSet();
        foreach (돛.EvaluationData period in context.덳())
        {
            if (period.덷().뎡() is DriverWorkGroup)
            {
                foreach (돛.EvaluationDay shift in period.덳())
                {
                    intervals.덷(new 돎.Span(shift.덷(), shift.돤()));
                }
            }
        }

        foreach (돎.Span interval in intervals.덷())
        {
            // Each new day starts at the span's chn and is given its cho through cjb.
            돛.EvaluationDay shift = new 돛.EvaluationDay(data, interval.chn);
            shift.cjb(interval.cho);
            shift.덷(true);
            data.덳().Add(shift);
        }
    }

    public override void 돛(돎.DriverEvaluation context, 돛.EvaluationData data)
    {
    }

    /// <summary>
    /// Ignores the time of day: a day value of 15:30 yields 00:00 to 04:00 of the same date, and
    /// the method always returns true.
    /// </summary>
    protected override bool 덷(DateTime day, out DateTime from, out DateTime to)
    {
        from = new DateTime(day.Year, day.Month, day.Day, 0, 0, 0);
        to = new DateTime(day.Year, day.Month, day.Day, 4, 0, 0);
        return true;
    }

    public override void 돎(돎.DriverEvaluation context, 돛.EvaluationData data, 돛.EvaluationDay item)
    {
        // minutes is what data.돎().덷 returns for d.hb.돗() between the day's 덷() and 돤(), with
        // d.hb.돐() as the last argument.
        double minutes = data.돎().덷(item.덷(), item.돤(), new string[] { d.hb.돗() }, d.hb.돐());
        돎.SpanSet intervals = data.돇().돛(item.덷(), item.돤());
        // Both must hold: a positive result over the data.돇() spans and more than 600, so exactly
        // 600 reports nothing.
        if (data.돎().덷(intervals, new string[] { d.hb.돗() }, d.hb.돐()) > 0 && minutes > 600)
        {
            덷(context, data, new 덳.NightShiftOver10Hours(item.덷(), item.돤(), minutes));
        }

        // A total of exactly 540 still uses BreakUpTo9Hours, while 541 selects BreakOver9Hours.
        돎.BreakEvaluatorBase breaks = minutes > 540 ? new NormPdHun.BreakOver9Hours() : new NormPdHun.BreakUpTo9Hours();
        breaks.덷(context, this, data, data.돛(), item, false);
    }

    public override void 덷(돎.DriverEvaluation context, 돛.EvaluationData data, 돛.EvaluationWeek item)
    {
        double minutes = data.돎().덷(item.덷(), item.돎(), new string[] { d.hb.돗() }, d.hb.돐());
        // Strictly above 3600: a week of exactly 3600 raises no finding.
        if (minutes > 3600)
        {
            덷(context, data, new WeeklyWorkOver60Hours(item.덷(), item.돎(), minutes));
        }
    }

    public override void 덷(돎.DriverEvaluation context, 돛.EvaluationData data, 돛.CompensationPeriod item)
    {
    }

    public override void 돇(돎.DriverEvaluation context, 돛.EvaluationData data)
    {
        // Runs the base checks first, then adds the moving-average findings.
        base.돇(context, data);

        // Passes 17 and 48 * 60 = 2880, and each returned (from, to, minutes) tuple becomes one
        // AverageWeeklyWorkOver48Hours.
        foreach ((DateTime from, DateTime to, double minutes) in global::돎.MovingAverageStretches.덷(data, 17, 48 * 60, new string[] { d.hb.돗() }))
        {
            덷(context, data, new AverageWeeklyWorkOver48Hours(from, to, minutes));
        }
    }

    private class BreakUpTo9Hours : global::돎.BreakEvaluatorBase
    {
        protected override bool 덷(string kind, bool flag)
        {
            // Accepts only the 뎚뎴(), 돐() and 뎚돆() values; flag has no effect on the result.
            return kind == d.hb.뎚뎴() || kind == d.hb.돐() || kind == d.hb.뎚돆();
        }

        protected override double 덷(돛.EvaluationData data, global::돎.BreakEvaluatorBase.ea state, ActivityEntry item, out bool exceeded)
        {
            // Only 돗 entries return their 돖() length; others return 0 and only report whether
            // state.돖() is already above 360. Example: 300 plus an entry of 90 gives 390, so
            // exceeded is true.
            if (((global::돎.ChangePoint)item).돎() == d.hb.돗())
            {
                double length = ((global::돎.ChangePoint)item).돖();
                exceeded = state.돖() + length > 360;
                return length;
            }
            exceeded = state.돖() > 360;
            return 0;
        }

        protected override double 덷(global::돎.BreakEvaluatorBase.ea state, double minutes, bool closing, out bool counted, out bool complete)
        {
            // Example: a piece of 20 returns 15 and counts only if state.뎛().돎() is at least 15,
            // while a piece of 10 returns 0 and is not counted.
            if (closing)
            {
                counted = true;
                complete = true;
                return 30;
            }
            if (minutes >= 30)
            {
                counted = true;
                complete = false;
                return 30;
            }
            if (minutes >= 15)
            {
                counted = state.뎛().돎() >= 15;
                complete = false;
                return 15;
            }
            counted = false;
            complete = false;
            return 0;
        }

        protected override void 덷(global::돎.SpanSet breaks)
        {
            // With two or more breaks, 돛(false) runs before index 0 is read. A first break of 30
            // or more leads to 덷(1); a first break of 20 leads to 덷(2) and 돎(15) on the second.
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

        protected override void 덷(global::돎.DriverEvaluation context, 돛.Norm norm, 돛.EvaluationData data, global::돎.BreakEvaluatorBase.ea state)
        {
            // The finding runs from the 덷() of state.뎙() to the 돛() of state.덳() and carries
            // state.돖().
            norm.덷(context, data, new 덳.MissingBreakShiftUnder9Hours(((global::돎.ChangePoint)state.뎙()).덷(), ((global::돎.ChangePoint)state.덳()).돛(), state.돖()));
        }
    }

    private class BreakOver9Hours : global::돎.BreakEvaluatorBase
    {
        /// <summary>
        /// Uses the same accepted values and the same duration rule as BreakUpTo9Hours; only the
        /// tiers and trimming differ.
        /// </summary>
        protected override bool 덷(string kind, bool flag)
        {
            return kind == d.hb.뎚뎴() || kind == d.hb.돐() || kind == d.hb.뎚돆();
        }

        protected override double 덷(돛.EvaluationData data, global::돎.BreakEvaluatorBase.ea state, ActivityEntry item, out bool exceeded)
        {
            if (((global::돎.ChangePoint)item).돎() == d.hb.돗())
            {
                double length = ((global::돎.ChangePoint)item).돖();
                exceeded = state.돖() + length > 360;
                return length;
            }
            exceeded = state.돖() > 360;
            return 0;
        }

        protected override double 덷(global::돎.BreakEvaluatorBase.ea state, double minutes, bool closing, out bool counted, out bool complete)
        {
            if (closing)
            {
                counted = true;
                complete = true;
                return 45;
            }
            // Tiers are 45, 30 and 15: a piece of 35 returns 30, counted if state.뎛().돎() is at
            // least 15, and a piece of 20 returns 15, counted only at 30 or more.
            if (minutes >= 45)
            {
                counted = true;
                complete = false;
                return 45;
            }
            if (minutes >= 30)
            {
                counted = state.뎛().돎() >= 15;
                complete = false;
                return 30;
            }
            if (minutes >= 15)
            {
                counted = state.뎛().돎() >= 30;
                complete = false;
                return 15;
            }
            counted = false;
            complete = false;
            return 0;
        }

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
            // Example: 20 and 25 make 45, so 덷(2) runs without 돎(15) because 20 is under 30; 30
            // and 20 also give 덷(2), followed by 돎(15) on the second.
            if (breaks.덷()[0].돛() + breaks.덷()[1].돛() >= 45)
            {
                breaks.덷(2);
                if (breaks.덷()[0].돛() >= 30)
                {
                    breaks.덷()[1].돎(15);
                }
                return;
            }
            // When the first two add up to less than 45, 덷(3) runs and each of the first three
            // gets 돎(15).
            breaks.덷(3);
            breaks.덷()[0].돎(15);
            breaks.덷()[1].돎(15);
            breaks.덷()[2].돎(15);
        }

        protected override void 덷(global::돎.DriverEvaluation context, 돛.Norm norm, 돛.EvaluationData data, global::돎.BreakEvaluatorBase.ea state)
        {
            // Reports MissingBreakShiftOver9Hours with the same start, end and total as the
            // shorter variant.
            norm.덷(context, data, new 덳.MissingBreakShiftOver9Hours(((global::돎.ChangePoint)state.뎙()).덷(), ((global::돎.ChangePoint)state.덳()).돛(), state.돖()));
        }
    }
}
