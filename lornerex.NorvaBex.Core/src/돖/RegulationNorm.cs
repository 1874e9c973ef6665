/*
 * Rule set for the regulation. Like the directive rules, it rebuilds a derived activity list and
 * copies shift bounds from DriverWorkGroup evaluations. Unlike them, it splits work runs only at 돐
 * records of 15 minutes or more and also keeps a trailing open run. Break checks go to two
 * BreakEvaluatorBase subclasses, chosen per shift by whether 돫 plus 돗 minutes exceed 540; they
 * count 돗 minutes against a 360 limit and report through this norm. Weekly sums above 3600 minutes
 * and 17-week moving averages against 2880 raise findings.
 */
using System;
using lornerex.App;
using lornerex.App.Localization;
using lornerex.NorvaBex.API;
using lornerex.NorvaBex.API.Localization;

namespace 돖;

internal class RegulationNorm : 돛.Norm
{
	/// <summary>
	/// Break rules for shifts of 540 counted minutes or less, built around a 30-minute requirement.
	/// The requirement is met by one rest of 30 minutes or by 15-minute parts.
	/// </summary>
	private class ShortShiftBreakCheck : global::돎.BreakEvaluatorBase
	{
		protected override bool 덷(string activityType, bool flag)
		{
			return activityType == d.hb.뎚뎴() || activityType == d.hb.돐() || activityType == d.hb.뎚돆();
		}

		protected override double 덷(돛.EvaluationData evaluation, global::돎.BreakEvaluatorBase.ea state, ActivityEntry activity, out bool exceeded)
		{
			// Only a 돗 entry adds minutes, its full length. It sets exceeded when state.돖() plus
			// those minutes passes 360; for example, 340 plus 30 sets it. Any other entry adds
			// nothing and reports whether the total already exceeds 360.
			if (((global::돎.ChangePoint)activity).돎() == d.hb.돗())
			{
				double workMinutes = ((global::돎.ChangePoint)activity).돖();
				exceeded = state.돖() + workMinutes > 360.0;
				return ((global::돎.ChangePoint)activity).돖();
			}
			exceeded = state.돖() > 360.0;
			return 0.0;
		}

		protected override double 덷(global::돎.BreakEvaluatorBase.ea state, double restMinutes, bool fullRest, out bool counted, out bool satisfied)
		{
			// Credits one rest. A full rest counts 30 and satisfies the requirement at once. A
			// rest of 30 minutes or more counts 30 without satisfying it. A rest of 15 to under 30
			// yields 15, counted only when state.뎛().돎() is already at least 15. Shorter rests
			// yield 0 and are not counted.
			if (fullRest)
			{
				counted = true;
				satisfied = true;
				return 30.0;
			}
			if (restMinutes >= 30.0)
			{
				counted = true;
				satisfied = false;
				return 30.0;
			}
			if (restMinutes >= 15.0)
			{
				counted = state.뎛().돎() >= 15.0;
				satisfied = false;
				return 15.0;
			}
			counted = false;
			satisfied = false;
			return 0.0;
		}

		/// <summary>
		/// A set with one span or none is left alone. Otherwise, after 돛(false), a first span of 30
		/// minutes or more leads to 덷(1); a shorter first span leads to 덷(2), and the second span
		/// is set with 돎(15.0).
		/// </summary>
		protected override void 덷(global::돎.SpanSet intervals)
		{
			if (intervals.덷().Count <= 1)
			{
				return;
			}
			intervals.돛(bl: false);
			if (intervals.덷()[0].돛() >= 30.0)
			{
				intervals.덷(1);
				return;
			}
			intervals.덷(2);
			intervals.덷()[1].돎(15.0);
		}

		protected override void 덷(global::돎.DriverEvaluation analysis, 돛.Norm norm, 돛.EvaluationData evaluation, global::돎.BreakEvaluatorBase.ea state)
		{
			// The finding spans from the start of state.뎙() to the end of state.덳() and carries
			// state.돖() minutes.
			norm.덷(analysis, evaluation, new 뎙.RegulationMissingBreakShortShift(((global::돎.ChangePoint)state.뎙()).덷(), ((global::돎.ChangePoint)state.덳()).돛(), state.돖()));
		}
	}

	/// <summary>
	/// Counts work the same way as the short-shift check, but against a 45-minute requirement met
	/// by one 45, by a 30 and a 15, or by three 15-minute parts.
	/// </summary>
	private class LongShiftBreakCheck : global::돎.BreakEvaluatorBase
	{
		protected override bool 덷(string activityType, bool flag)
		{
			return activityType == d.hb.뎚뎴() || activityType == d.hb.돐() || activityType == d.hb.뎚돆();
		}

		protected override double 덷(돛.EvaluationData evaluation, global::돎.BreakEvaluatorBase.ea state, ActivityEntry activity, out bool exceeded)
		{
			if (((global::돎.ChangePoint)activity).돎() == d.hb.돗())
			{
				double workMinutes = ((global::돎.ChangePoint)activity).돖();
				exceeded = state.돖() + workMinutes > 360.0;
				return ((global::돎.ChangePoint)activity).돖();
			}
			exceeded = state.돖() > 360.0;
			return 0.0;
		}

		protected override double 덷(global::돎.BreakEvaluatorBase.ea state, double restMinutes, bool fullRest, out bool counted, out bool satisfied)
		{
			// Credits one rest. A full rest counts 45 and satisfies the requirement. A rest of 45
			// minutes or more counts 45. A rest of 30 to under 45 yields 30, counted when
			// state.뎛().돎() is at least 15. A rest of 15 to under 30 yields 15, counted when it is
			// at least 30. For example, a 35-minute rest yields 30.
			if (fullRest)
			{
				counted = true;
				satisfied = true;
				return 45.0;
			}
			if (restMinutes >= 45.0)
			{
				counted = true;
				satisfied = false;
				return 45.0;
			}
			if (restMinutes >= 30.0)
			{
				counted = state.뎛().돎() >= 15.0;
				satisfied = false;
				return 30.0;
			}
			if (restMinutes >= 15.0)
			{
				counted = state.뎛().돎() >= 30.0;
				satisfied = false;
				return 15.0;
			}
			counted = false;
			satisfied = false;
			return 0.0;
		}

		/// <summary>
		/// After 돛(false), a first span of 45 minutes or more leads to 덷(1). If the first two spans
		/// sum to 45 or more, 덷(2) is used, and the second span is set to 15 when the first is at
		/// least 30 (for example, 30 plus 20). Otherwise 덷(3) is used and each of the first three
		/// spans is set to 15.
		/// </summary>
		protected override void 덷(global::돎.SpanSet intervals)
		{
			if (intervals.덷().Count <= 1)
			{
				return;
			}
			intervals.돛(bl: false);
			if (intervals.덷()[0].돛() >= 45.0)
			{
				intervals.덷(1);
			}
			else if (intervals.덷()[0].돛() + intervals.덷()[1].돛() >= 45.0)
			{
				intervals.덷(2);
				if (intervals.덷()[0].돛() >= 30.0)
				{
					intervals.덷()[1].돎(15.0);
				}
			}
			else
			{
				intervals.덷(3);
				intervals.덷()[0].돎(15.0);
				intervals.덷()[1].돎(15.0);
				intervals.덷()[2].돎(15.0);
			}
		}

		protected override void 덷(global::돎.DriverEvaluation analysis, 돛.Norm norm, 돛.EvaluationData evaluation, global::돎.BreakEvaluatorBase.ea state)
		{
			norm.덷(analysis, evaluation, new 뎙.RegulationMissingBreakLongShift(((global::돎.ChangePoint)state.뎙()).덷(), ((global::돎.ChangePoint)state.덳()).돛(), state.돖()));
		}
	}

	public static bbVersionText VersionText = new bbVersionText(d.hb.돒뎹(), d.hb.돒돣(), d.hb.돒뎧(), bbLocalizationPriority.Normal, d.hb.돒뎣());

	private const int ReferencePeriodWeeks = 17;

	public override string 돇()
	{
		return d.hb.돒돝();
	}

	public override string 덷()
	{
		return d.hb.돛뎭();
	}

	public override string 뎜()
	{
		return locMessages.n_462_norma;
	}

	public override 돛.NormGroup 뎡()
	{
		return new WorkingTimeGroup();
	}

	protected override void 덷(global::돎.DriverEvaluation analysis, 돛.EvaluationData evaluation)
	{
		global::돎.SpanSet intervals = new global::돎.SpanSet();
		global::돎.ChangePoint shiftStart = null;
		foreach (global::돎.ChangePoint activity in analysis.caa)
		{
			// Unlike the directive rules, a 돐 record shorter than 15 minutes does not end a run;
			// for example, 돗, a 10-minute 돐 and 돗 again form a single run.
			if (shiftStart == null && activity.돎() != d.hb.돐() && activity.돎() != d.hb.돋())
			{
				shiftStart = activity;
			}
			if (shiftStart != null && ((activity.돎() == d.hb.돐() && activity.돖() >= 15.0) || activity.돎() == d.hb.돋()))
			{
				intervals.덷(new global::돎.Span(shiftStart.덷(), activity.덷()));
				shiftStart = null;
			}
		}
		// A run still open after the last record is closed at that record's start if the record is
		// 돐, otherwise at its end.
		if (shiftStart != null && analysis.caa.Count > 0)
		{
			ActivityEntry lastActivity = analysis.caa.돎(analysis.caa.Count - 1);
			intervals.덷(new global::돎.Span(shiftStart.덷(), (((global::돎.ChangePoint)lastActivity).돎() == d.hb.돐()) ? ((global::돎.ChangePoint)lastActivity).덷() : ((global::돎.ChangePoint)lastActivity).돛()));
		}
		evaluation.돎().Clear();
		intervals.돛(true);
		foreach (global::돎.Span interval in intervals.덷())
		{
			// Here the 돗 entry gets flag false and the 돐 entry gets flag true, the reverse of the
			// directive rules.
			evaluation.돎().덷(interval.chn, interval.chn, d.hb.돗(), bl: false);
			evaluation.돎().덷(interval.cho, interval.chn, d.hb.돐(), bl: true);
		}
		// Breaks from DriverWorkGroup evaluations whose 돎() is false are merged as a 뎚돆 entry plus
		// a 돐 entry, as in the directive rules.
		foreach (돛.EvaluationData otherEvaluation in analysis.덳())
		{
			if (otherEvaluation.덷().뎡() is DriverWorkGroup)
			{
				foreach (CountedBreak rest in otherEvaluation.돛().덷())
				{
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

	public override void 돎(global::돎.DriverEvaluation analysis, 돛.EvaluationData evaluation)
	{
		// Shift bounds come only from DriverWorkGroup evaluations, so those must be filled first.
		// The list is cleared before copying so shifts are not duplicated.
		evaluation.덳().Clear();
		global::돎.SpanSet intervals = new global::돎.SpanSet();
		foreach (돛.EvaluationData otherEvaluation in analysis.덳())
		{
			if (otherEvaluation.덷().뎡() is DriverWorkGroup)
			{
				foreach (돛.EvaluationDay otherShift in otherEvaluation.덳())
				{
					intervals.덷(new global::돎.Span(otherShift.덷(), otherShift.돤()));
				}
			}
		}
		foreach (global::돎.Span interval in intervals.덷())
		{
			돛.EvaluationDay shift = new 돛.EvaluationDay(evaluation, interval.chn);
			shift.cjb(interval.cho);
			shift.덷(bl: true);
			evaluation.덳().Add(shift);
		}
	}

	public override void 돛(global::돎.DriverEvaluation analysis, 돛.EvaluationData evaluation)
	{
	}

	protected override bool 덷(DateTime date, out DateTime nightStart, out DateTime nightEnd)
	{
		// Night runs from 22:00 of the previous day to 06:00 of the given day for dates after a
		// fixed cutoff, and to 05:00 for dates at or before it. A date exactly at the cutoff
		// therefore still gets the 05:00 end.
		if (date > new DateTime(2013, 1, 1))
		{
			nightStart = date.AddDays(-1.0);
			nightStart = new DateTime(nightStart.Year, nightStart.Month, nightStart.Day, 22, 0, 0);
			nightEnd = date;
			nightEnd = new DateTime(nightEnd.Year, nightEnd.Month, nightEnd.Day, 6, 0, 0);
			return true;
		}
		nightStart = date.AddDays(-1.0);
		nightStart = new DateTime(nightStart.Year, nightStart.Month, nightStart.Day, 22, 0, 0);
		nightEnd = date;
		nightEnd = new DateTime(nightEnd.Year, nightEnd.Month, nightEnd.Day, 5, 0, 0);
		return true;
	}

	public override void 돎(global::돎.DriverEvaluation analysis, 돛.EvaluationData evaluation, 돛.EvaluationDay shift)
	{
		// Counts 돫 and 돗 minutes over the shift. More than 540 picks the long-shift check, so 541
		// minutes uses the 45-minute rules and 540 uses the 30-minute ones. A new evaluator is
		// made for each shift and given this norm to report through.
		double shiftWork = evaluation.돎().덷(shift.덷(), shift.돤(), new string[] { d.hb.돫(), d.hb.돗() }, d.hb.돐());
		global::돎.BreakEvaluatorBase breakCheck = ((!(shiftWork > 540.0)) ? new ShortShiftBreakCheck() : new LongShiftBreakCheck());
		breakCheck.덷(analysis, this, evaluation, evaluation.돛(), shift, false);
	}

	public override void 덷(global::돎.DriverEvaluation analysis, 돛.EvaluationData evaluation, 돛.EvaluationWeek week)
	{
		// Weekly sum of 돗 minutes. More than 3600 raises one finding carrying the week's bounds.
		double workMinutes = evaluation.돎().덷(week.덷(), week.돎(), new string[] { d.hb.돗() }, d.hb.돐());
		if (workMinutes > 3600.0)
		{
			this.덷(analysis, evaluation, new 뎙.RegulationWeeklyWorkingTimeExceeded(week.덷(), week.돎(), workMinutes));
		}
	}

	public override void 덷(global::돎.DriverEvaluation analysis, 돛.EvaluationData evaluation, 돛.CompensationPeriod period)
	{
	}

	public override void 돇(global::돎.DriverEvaluation analysis, 돛.EvaluationData evaluation)
	{
		base.돇(analysis, evaluation);
		// After the base pass, each stretch returned for 17 weeks with limit 2880 becomes one
		// finding with its start, end and value.
		foreach (var period in global::돎.MovingAverageStretches.덷(evaluation, 17, 2880.0, new string[] { d.hb.돗() }))
		{
			this.덷(analysis, evaluation, new 뎙.RegulationAverageWorkingTimeExceeded(period.Item1, period.Item2, period.Item3));
		}
	}
}
