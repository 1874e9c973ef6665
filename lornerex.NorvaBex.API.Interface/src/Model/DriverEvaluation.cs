namespace lornerex.NorvaBex.API.Interface;

using System;
using System.Collections.Generic;

/// <summary>
/// The evaluation of a driver: overview, one evaluation per regulation, undocumented periods.
/// </summary>
public class DriverEvaluation
{
	[DBIdentity]
	public string Identity { get; } = "Evaluation";

	/// <summary>The driver the evaluation belongs to, its key in the older core's evaluation table.</summary>
	[DB, DBTableKey]
	public string UID { get; set; }

	[DB]
	public DateTime Time { get; set; } = DateTime.MinValue;

	[DB]
	public int EvaluationVersion { get; set; }

	[DB]
	public DriverEvaluationState State { get; set; }

	[DBObject]
	public DriverEvaluationOverview Overview { get; set; } = new();

	[DBFolder]
	public List<DriverRegulationEvaluation> RegulationEvaluations { get; set; } = new();

	/// <summary>The identities of the regulation evaluations held (none when loaded as metadata only).</summary>
	public List<string> RegulationEvaluationOids => RegulationEvaluations.Select(r => r.Identity).ToList();

	public SmallTimeIntervals UndocumentedPeriodsInternal { get; set; } = new();

	/// <summary>The undocumented periods packed for the store (as the regulation evaluation packs its periods).</summary>
	[DBData]
	public byte[] UndocumentedPeriods { get => UndocumentedPeriodsInternal.ToBytes(); set => UndocumentedPeriodsInternal = SmallTimeIntervals.FromBytes(value); }
}

public class DriverEvaluationOverview
{
	[DBIdentity]
	public string Identity { get; } = "Overview";

	[DB]
	public DateTime LastCardDownload { get; set; } = DateTime.MinValue;

	[DB]
	public DateTime CardExpiry { get; set; } = DateTime.MinValue;

	[DB]
	public DateTime UndocumentedEdge { get; set; } = DateTime.MinValue;

	/// <summary>
	/// -1 until worked out, as VehicleEvaluationOverview.
	/// </summary>
	[DB]
	public int UndocumentedOpenState { get; set; } = -1;

	[DB]
	public int ErrorsActive { get; set; }

	[DB]
	public int ErrorsInprogress { get; set; }

	[DB]
	public int ErrorsSolved { get; set; }

	[DB]
	public int UnknownActive { get; set; }

	[DB]
	public int UnknownInprogress { get; set; }

	[DB]
	public int UnknownSolved { get; set; }
}

public class DriverEvaluationContext
{
	[DBContext]
	public string? DBContext { get; set; }

	[DBIdentity]
	public string Identity { get; } = "EvaluationContext";

	[DBFolder]
	public List<MessageContext> Messages { get; set; } = new();
}

/// <summary>
/// The evaluation of a driver against one regulation.
/// </summary>
public class DriverRegulationEvaluation
{
	[DBIdentity]
	public string Identity { get; set; } = "";

	[DB]
	public RegulationInfo Regulation { get; set; } = new();

	[DB]
	public RegulationScope RegulationScope { get; set; }

	/// <summary>The name of the evaluation's period, given to its messages (<see cref="Message.TimePeriod"/>).</summary>
	[DB]
	public string PeriodName { get; set; }

	[DBFolder]
	public List<Message> Messages { get; set; } = new();

	public DriverActivities ActivitiesInternal { get; set; } = new();
	public AetrDayIntervals AetrDaysInternal { get; set; } = new();
	public SmallTimeIntervals CrewPeriodsInternal { get; set; } = new();
	public SmallTimeIntervals NightPeriodsInternal { get; set; } = new();
	public SmallTimeIntervals SafetyRestsInternal { get; set; } = new();
	public WeeklyRestIntervals WeeklyRestsInternal { get; set; } = new();
	public WeeklyRestCompensations RestCompensationsInternal { get; set; } = new();

	/// <summary>The evaluated activities and the evaluation's periods packed for the store (as DriverDataSource packs its activities).</summary>
	[DBData]
	public byte[] Activities { get => ActivitiesInternal.ToBytes(); set => ActivitiesInternal = DriverActivities.FromBytes(value); }

	[DBData]
	public byte[] AetrDays { get => AetrDaysInternal.ToBytes(); set => AetrDaysInternal = AetrDayIntervals.FromBytes(value); }

	[DBData]
	public byte[] CrewPeriods { get => CrewPeriodsInternal.ToBytes(); set => CrewPeriodsInternal = SmallTimeIntervals.FromBytes(value); }

	[DBData]
	public byte[] NightPeriods { get => NightPeriodsInternal.ToBytes(); set => NightPeriodsInternal = SmallTimeIntervals.FromBytes(value); }

	[DBData]
	public byte[] SafetyRests { get => SafetyRestsInternal.ToBytes(); set => SafetyRestsInternal = SmallTimeIntervals.FromBytes(value); }

	[DBData]
	public byte[] WeeklyRests { get => WeeklyRestsInternal.ToBytes(); set => WeeklyRestsInternal = WeeklyRestIntervals.FromBytes(value); }

	[DBData]
	public byte[] RestCompensations { get => RestCompensationsInternal.ToBytes(); set => RestCompensationsInternal = WeeklyRestCompensations.FromBytes(value); }
}

/// <summary>
/// A driver with its data in text rows, for an evaluation run on request (DriverEvaluateCustom).
/// </summary>
public class DriverEvaluationExport
{
	public Driver Driver { get; set; } = new();
	public DriverEvaluationExportData Data { get; set; } = new();
	public DateTime EvaluationTime { get; set; } = DateTime.MinValue;
	public List<DriverRegulation> Regulations { get; set; } = new();
	/// <summary>The period the exporting view showed (an evaluation file keeps it).</summary>
	public DateTime? ViewBegin { get; set; }
	public DateTime? ViewEnd { get; set; }
	/// <summary>A note kept with the export.</summary>
	public string? Note { get; set; }
}

public class DriverEvaluationExportData
{
	public List<DriverEvaluationExportSource> Sources { get; set; } = new();

	public DriverData ToDriverData()
	{
		var data = new DriverData();
		foreach (var s in Sources)
			data.Sources.Add(s.ToSource());
		return data;
	}
}
