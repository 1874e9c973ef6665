/*
 * Represents a directive night-shift finding, graded by its minute total. The full constructor
 * passes start to base.덷 and end to 돎(DateTime), stores the minutes and adds them to 뎔() as short
 * hours-and-minutes text. After the parameterless constructor the minutes stay 0, which 돛 grades
 * lowest. Unlike the directive average class, it has no 뎜 override.
 */
using System;
using lornerex.App.Localization;
using lornerex.NorvaBex.API;
using lornerex.NorvaBex.API.Localization;

namespace 뎙;

/// <summary>
/// Night shift with more than 10 hours of work under the directive.
/// </summary>
internal class DirectiveNightShiftTooLong : 돖.DirectiveViolation
{
	private double minutes;

	public override 돛.Finding.el 돎()
	{
		return global::돛.Finding.el.돏;
	}

	public double Minutes()
	{
		return minutes;
	}

	public void SetMinutes(double value)
	{
		minutes = value;
	}

	public DirectiveNightShiftTooLong()
	{
	}

	public DirectiveNightShiftTooLong(DateTime start, DateTime end, double duration)
	{
		base.덷(start);
		this.돎(end);
		SetMinutes(duration);
		뎔().Add(bbLocParam.MinToHMShort(duration));
	}

	public override bbLoc 덳()
	{
		return locMessages.n_2002_15_ES_msg_DelkaNocniSmenyPrekracuje10Hodin;
	}

	/// <summary>
	/// Below 630 (10.5 h) lowest, below 660 (11 h) middle, else highest.
	/// </summary>
	public override 돛.Finding.ek 돛()
	{
		if (Minutes() < 630.0)
		{
			return global::돛.Finding.ek.돎;
		}
		// Example: 645 minutes passes the 630 check but is below 660, so it gets the middle grade.
		if (Minutes() < 660.0)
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
		return d.hb.돢돊();
	}

	public override string 돖()
	{
		return d.hb.돎뎯();
	}
}
