/*
 * Rule set for the directive that checks a derived activity list instead of the raw change points.
 * 덷(analysis, evaluation) rebuilds that list from the driver's change points plus the breaks
 * counted by DriverWorkGroup evaluations, and 돎(analysis, evaluation) copies those evaluations'
 * shift bounds, so they need to be filled before this one. Each shift is checked for long night
 * work and for breaks, requiring 45 or 30 minutes depending on whether work passes 540 minutes.
 * Weeks over 3600 work minutes are flagged, and the final pass adds 17-week moving-average
 * findings against 2880.
 */
using System;
using lornerex.App;
using lornerex.App.Localization;
using lornerex.NorvaBex.API;
using lornerex.NorvaBex.API.Localization;
using 뎙;

namespace 돖;

internal class DirectiveNorm : 돛.Norm
{
	private const int ReferencePeriodWeeks = 17;

	public static bbVersionText FirstVersionText = new bbVersionText(d.hb.돒뎫(), d.hb.뎓돇(), d.hb.돒뎇(), bbLocalizationPriority.Normal, d.hb.돒돌());

	public static bbVersionText SecondVersionText = new bbVersionText(d.hb.돒덿(), d.hb.돒돣(), d.hb.돒뎵(), bbLocalizationPriority.Normal, d.hb.돒뎨());

	public override string 돇()
	{
		return d.hb.뎓돎();
	}

	public override string 덷()
	{
		return d.hb.돒뎳();
	}

	public override string 뎜()
	{
		return locMessages.n_2002_15_ES_norma;
	}

	public override 돛.NormGroup 뎡()
	{
		return new WorkingTimeGroup();
	}

	/// <summary>
	/// Rebuilds this evaluation's segment list: each run of activity up to the next rest-type
	/// record becomes one work segment, then rests taken from DriverWorkGroup evaluations are merged in as break
	/// markers.
	/// </summary>
	protected override void 덷(돎.DriverEvaluation analysis, 돛.EvaluationData evaluation)
	{
		돎.SpanSet intervals = new 돎.SpanSet();
		돎.ChangePoint shiftStart = null;
		foreach (돎.ChangePoint activity in analysis.caa)
		{
			// A record whose type is neither 돐 nor 돋 opens a run. The next 돐 or 돋 record closes
			// the run at its own start, so a run with no closing record adds no span.
			if (shiftStart == null && activity.돎() != d.hb.돐() && activity.돎() != d.hb.돋())
			{
				shiftStart = activity;
			}
			if (shiftStart != null && (activity.돎() == d.hb.돐() || activity.돎() == d.hb.돋()))
			{
				intervals.덷(new 돎.Span(shiftStart.덷(), activity.덷()));
				shiftStart = null;
			}
		}
		// Clearing first means a repeated call does not stack entries on top of an earlier
		// rebuild.
		evaluation.돎().Clear();
		intervals.돛(true);
		foreach (돎.Span interval in intervals.덷())
		{
			// Each span adds two entries: a 돗 entry at its chn with flag true, and a 돐 entry at
			// its cho with flag false.
			evaluation.돎().덷(interval.chn, interval.chn, d.hb.돗(), bl: true);
			evaluation.돎().덷(interval.cho, interval.chn, d.hb.돐(), bl: false);
		}
		foreach (돛.EvaluationData otherEvaluation in analysis.덳())
		{
			if (otherEvaluation.덷().뎡() is DriverWorkGroup)
			{
				foreach (CountedBreak rest in otherEvaluation.돛().덷())
				{
					// Only breaks whose 돎() is false are merged. Each becomes a 뎚돆 entry at its
					// chn plus a 돐 entry at its cho, which CheckBreaks then adds to its break
					// total.
					if (!rest.돎())
					{
						evaluation.돎().덷(rest.chn, rest.chn, d.hb.뎚돆(), bl: false);
						evaluation.돎().덷(rest.cho, rest.chn, d.hb.돐(), bl: true);
					}
				}
			}
		}
		evaluation.돎().덷(true);
	}

	/// <summary>
	/// Shifts are copied from evaluations whose type is DriverWorkGroup, so this rule set always uses the same
	/// shift bounds as those.
	/// </summary>
	public override void 돎(돎.DriverEvaluation analysis, 돛.EvaluationData evaluation)
	{
		evaluation.덳().Clear();
		돎.SpanSet intervals = new 돎.SpanSet();
		foreach (돛.EvaluationData otherEvaluation in analysis.덳())
		{
			if (otherEvaluation.덷().뎡() is DriverWorkGroup)
			{
				foreach (돛.EvaluationDay otherShift in otherEvaluation.덳())
				{
					intervals.덷(new 돎.Span(otherShift.덷(), otherShift.돤()));
				}
			}
		}
		// Each collected span becomes one shift on this evaluation, starting at chn with its end
		// set through cjb. If no DriverWorkGroup evaluation has shifts, the cleared list stays
		// empty.
		foreach (돎.Span interval in intervals.덷())
		{
			돛.EvaluationDay shift = new 돛.EvaluationDay(evaluation, interval.chn);
			shift.cjb(interval.cho);
			shift.덷(bl: true);
			evaluation.덳().Add(shift);
		}
	}

	public override void 돛(돎.DriverEvaluation analysis, 돛.EvaluationData evaluation)
	{
	}

	/// <summary>
	/// The night window runs from midnight to 07:00 of the given day; for example, 14:30 on a day
	/// yields 00:00 to 07:00 of that day. It always returns true.
	/// </summary>
	protected override bool 덷(DateTime date, out DateTime nightStart, out DateTime nightEnd)
	{
		nightStart = new DateTime(date.Year, date.Month, date.Day);
		nightEnd = date;
		nightEnd = new DateTime(nightEnd.Year, nightEnd.Month, nightEnd.Day, 7, 0, 0);
		return true;
	}

	/// <summary>
	/// Walks the derived entries from the one found at the shift start up to, but not including,
	/// the one found at the shift end. 돗 minutes go into workMinutes and 뎚돆 minutes into
	/// breakMinutes. A 돐 entry adds to the breaks only if it lasts 15 minutes or more or comes
	/// directly after a 뎚돆 entry.
	/// </summary>
	private void CheckBreaks(돎.DriverEvaluation analysis, 돛.EvaluationData evaluation, 돛.EvaluationDay shift, double requiredBreak, bool longShift)
	{
		double workMinutes = 0.0;
		double breakMinutes = 0.0;
		ActivityEntry first = evaluation.돎().덷(shift.덷(), true);
		ActivityEntry last = evaluation.돎().덷(shift.cjb(), true);
		if (first == null || last == null)
		{
			// With no entry at either bound, the shift yields no finding.
			return;
		}
		int firstIndex = evaluation.돎().IndexOf((돎.ChangePoint)first);
		int lastIndex = evaluation.돎().IndexOf((돎.ChangePoint)last);
		돎.ChangePoint activity = null;
		bool afterRest = false;
		DateTime workStart = DateTime.MinValue;
		DateTime workEnd = DateTime.MinValue;
		for (int i = firstIndex; i < lastIndex; i++)
		{
			activity = (돎.ChangePoint)evaluation.돎().돎(i);
			if (activity.돎() == d.hb.돗())
			{
				if (workMinutes == 0.0)
				{
					workStart = activity.덷();
				}
				workEnd = activity.돛();
				workMinutes += activity.돖();
			}
			if (activity.돎() == d.hb.돐())
			{
				double restMinutes = activity.돖();
				if (afterRest || restMinutes >= 15.0)
				{
					breakMinutes += restMinutes;
				}
			}
			if (activity.돎() == d.hb.뎚돆())
			{
				breakMinutes += activity.돖();
				afterRest = true;
			}
			else
			{
				afterRest = false;
			}
			// Once breaks reach requiredBreak, the stretch is closed. A finding is raised if it
			// held more than 360 work minutes, and the work counter restarts.
			if (breakMinutes >= requiredBreak)
			{
				if (workMinutes > 360.0)
				{
					if (longShift)
					{
						this.덷(analysis, evaluation, new 뎙.DirectiveMissingBreakLongShift(workStart, workEnd, workMinutes));
					}
					else
					{
						this.덷(analysis, evaluation, new 뎙.DirectiveMissingBreakShortShift(workStart, workEnd, workMinutes));
					}
				}
				workMinutes = 0.0;
			}
			// Breaks are zeroed whenever no work is counted, so breaks before the first work, or
			// right after a reset, never carry into the next stretch.
			if (workMinutes == 0.0)
			{
				breakMinutes = 0.0;
			}
		}
		// The stretch still open at the shift end meets the same 360 limit. For example, with
		// requiredBreak 30, 200 work minutes, a 20-minute 돐 and then 180 work minutes leave 20
		// break minutes and 380 work minutes, so a finding for 380 is raised here.
		if (!(workMinutes > 360.0))
		{
			return;
		}
		if (longShift)
		{
			this.덷(analysis, evaluation, new 뎙.DirectiveMissingBreakLongShift(workStart, workEnd, workMinutes));
		}
		else
		{
			this.덷(analysis, evaluation, new 뎙.DirectiveMissingBreakShortShift(workStart, workEnd, workMinutes));
		}
	}

	public override void 돎(돎.DriverEvaluation analysis, 돛.EvaluationData evaluation, 돛.EvaluationDay shift)
	{
		// Night work is the 돗 minutes falling inside the evaluation's night spans for this shift.
		// A shift with any night work and more than 600 work minutes is flagged.
		돎.SpanSet nightIntervals = evaluation.돇().돛(shift.덷(), shift.돤());
		double nightWork = evaluation.돎().덷(nightIntervals, new string[] { d.hb.돗() }, d.hb.돐());
		double shiftWork = evaluation.돎().덷(shift.덷(), shift.돤(), new string[] { d.hb.돗() }, d.hb.돐());
		if (nightWork > 0.0 && shiftWork > 600.0)
		{
			this.덷(analysis, evaluation, new 뎙.DirectiveNightShiftTooLong(shift.덷(), shift.돤(), shiftWork));
		}
		// More than 540 work minutes selects the 45-minute long-shift check, otherwise the
		// 30-minute one; for example, a 560-minute shift requires 45.
		if (shiftWork > 540.0)
		{
			this.CheckBreaks(analysis, evaluation, shift, 45.0, true);
		}
		else
		{
			this.CheckBreaks(analysis, evaluation, shift, 30.0, false);
		}
	}

	public override void 덷(돎.DriverEvaluation analysis, 돛.EvaluationData evaluation, 돛.EvaluationWeek week)
	{
		// Sums 돗 minutes over the week's bounds with an empty string as the last argument. More
		// than 3600 minutes raises one finding for the week.
		double workMinutes = evaluation.돎().덷(week.덷(), week.돎(), new string[] { d.hb.돗() }, string.Empty);
		if (workMinutes > 3600.0)
		{
			this.덷(analysis, evaluation, new 뎙.DirectiveWeeklyWorkingTimeExceeded(week.덷(), week.돎(), workMinutes));
		}
	}

	public override void 덷(돎.DriverEvaluation analysis, 돛.EvaluationData evaluation, 돛.CompensationPeriod period)
	{
	}

	public override void 돇(돎.DriverEvaluation analysis, 돛.EvaluationData evaluation)
	{
		// The base pass runs first. Each stretch returned for 17 weeks with limit 2880 then
		// becomes one finding carrying its start, end and value.
		base.돇(analysis, evaluation);
		this.CheckAverageWorkingTime(analysis, evaluation);
	}

	protected virtual void CheckAverageWorkingTime(돎.DriverEvaluation analysis, 돛.EvaluationData evaluation)
	{
		foreach (var period in global::돎.MovingAverageStretches.덷(evaluation, 17, 2880.0, new string[] { d.hb.돗() }))
		{
			this.덷(analysis, evaluation, new 뎙.DirectiveAverageWorkingTimeExceeded(period.Item1, period.Item2, period.Item3));
		}
	}
}
