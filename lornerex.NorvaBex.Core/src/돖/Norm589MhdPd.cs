using System;

namespace 돖;

/// <summary>
/// Working-time rules of NV 589/2006 for regular public transport (MHD PD), the norm its findings
/// 덳.MhdPdShiftOver13Hours, MhdPdNightShiftOver10Hours and MhdPdAverageWorkOver48HoursIn26Weeks (base 돖.Norm589MhdPdFinding) belong to; a norm section registers it under its own code and name
/// (덳.NormCz13Pd). Shifts and work are built as for the directive, from the driving norm's days; a shift
/// over 13 hours of work, or over 10 hours with at least 3 hours of it at night (22:00 to 06:00),
/// and a 26-week average over 48 hours a week are reported. There is no weekly limit.
/// </summary>
internal abstract class Norm589MhdPd : DirectiveNorm
{
	protected override bool 덷(DateTime date, out DateTime nightStart, out DateTime nightEnd)
	{
		DateTime before = date.AddDays(-1);
		nightStart = new DateTime(before.Year, before.Month, before.Day, 22, 0, 0);
		nightEnd = new DateTime(date.Year, date.Month, date.Day, 6, 0, 0);
		return true;
	}

	public override void 돎(돎.DriverEvaluation analysis, 돛.EvaluationData evaluation, 돛.EvaluationDay shift)
	{
		string[] work = new string[] { d.hb.돗() };
		double shiftWork = evaluation.돎().덷(shift.덷(), shift.돤(), work, d.hb.돐());
		bool nightShift = evaluation.돎().덷(evaluation.돇().돛(shift.덷(), shift.돤()), work, d.hb.돐()) >= 180.0;
		if (!nightShift && shiftWork > 780.0)
		{
			this.덷(analysis, evaluation, new 덳.MhdPdShiftOver13Hours(shift.덷(), shift.돤(), shiftWork));
		}
		if (nightShift && shiftWork > 600.0)
		{
			this.덷(analysis, evaluation, new 덳.MhdPdNightShiftOver10Hours(shift.덷(), shift.돤(), shiftWork));
		}
	}

	public override void 덷(돎.DriverEvaluation analysis, 돛.EvaluationData evaluation, 돛.EvaluationWeek week)
	{
	}

	protected override void CheckAverageWorkingTime(돎.DriverEvaluation analysis, 돛.EvaluationData evaluation)
	{
		foreach (var period in global::돎.MovingAverageStretches.덷(evaluation, 26, 2880.0, new string[] { d.hb.돗() }))
		{
			this.덷(analysis, evaluation, new 덳.MhdPdAverageWorkOver48HoursIn26Weeks(period.Item1, period.Item2, period.Item3));
		}
	}
}
