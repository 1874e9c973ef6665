/*
 * Represents a weekly working-time finding under the regulation, graded by its minute total
 * against higher bounds than the average findings. Construction, the 뎔() handling, the fixed el
 * and ej values and the 돇 and 돖 texts all match RegulationAverageWorkingTimeExceeded. Only the
 * message key and the thresholds tell the two apart.
 */
using System;
using lornerex.App.Localization;
using lornerex.NorvaBex.API;
using lornerex.NorvaBex.API.Localization;

namespace 뎙;

/// <summary>
/// Week with more than 60 hours of work under the regulation.
/// </summary>
internal class RegulationWeeklyWorkingTimeExceeded : 돖.RegulationViolation
{
	private double minutes;

	public override 돛.Finding.el 돎()
	{
		return global::돛.Finding.el.돀;
	}

	public double Minutes()
	{
		return minutes;
	}

	public void SetMinutes(double value)
	{
		minutes = value;
	}

	public RegulationWeeklyWorkingTimeExceeded()
	{
	}

	public RegulationWeeklyWorkingTimeExceeded(DateTime start, DateTime end, double duration)
	{
		base.덷(start);
		this.돎(end);
		SetMinutes(duration);
		뎔().Add(bbLocParam.MinToHMShort(duration));
	}

	public override bbLoc 덳()
	{
		return locMessages.n_462_msg_PracDobaVTydnuViceNez60Hodin;
	}

	/// <summary>
	/// Below 3660 (61 h) lowest, below 4200 (70 h) middle, else highest.
	/// </summary>
	public override 돛.Finding.ek 돛()
	{
		// Example: 3900 minutes (65 h) passes the 3660 check but is below 4200, so it gets the
		// middle grade; 4200 or more gets the highest.
		if (Minutes() < 3660.0)
		{
			return global::돛.Finding.ek.돎;
		}
		if (Minutes() < 4200.0)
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
		return d.hb.뎛독();
	}
}
