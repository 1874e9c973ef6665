/*
 * Finding reported by RegulationNorm's long-shift break check, which is used when a shift's 돫 and
 * 돗 minutes exceed 540. It carries a start, an end and minutes, all taken from the check's state,
 * and formats the minutes as a message parameter.
 */
using System;
using lornerex.App.Localization;
using lornerex.NorvaBex.API;
using lornerex.NorvaBex.API.Localization;

namespace 뎙;

internal class RegulationMissingBreakLongShift : 돖.RegulationViolation
{
	private double minutes;

	public override 돛.Finding.el 돎()
	{
		return global::돛.Finding.el.뎜;
	}

	public double Minutes()
	{
		return minutes;
	}

	public void SetMinutes(double value)
	{
		minutes = value;
	}

	public RegulationMissingBreakLongShift()
	{
	}

	public RegulationMissingBreakLongShift(DateTime start, DateTime end, double duration)
	{
		base.덷(start);
		this.돎(end);
		SetMinutes(duration);
		뎔().Add(bbLocParam.MinToHMShort(duration));
	}

	public override bbLoc 덳()
	{
		return locMessages.n_462_msg_NeposkytnutiPrestavkyVPraciSmena9Hodin;
	}

	/// <summary>
	/// Uses the same 390 and 420 minute limits as the directive break types. For example, 380
	/// minutes gives 돎 and 425 gives 돇.
	/// </summary>
	public override 돛.Finding.ek 돛()
	{
		if (Minutes() < 390.0)
		{
			return global::돛.Finding.ek.돎;
		}
		if (Minutes() < 420.0)
		{
			return global::돛.Finding.ek.돛;
		}
		return global::돛.Finding.ek.돇;
	}

	public override 돛.Finding.ej 덷()
	{
		return global::돛.Finding.ej.덷;
	}

	public override string 돇()
	{
		return d.hb.돢덴();
	}

	public override string 돖()
	{
		return d.hb.돢뎢();
	}
}
