/*
 * Data shapes for a dashboard poll result. DashBoard holds one DashboardStatus, optional licence
 * and company parts, and lists of driver, vehicle, report and log-message entries. These types
 * only hold values with defaults; none of their members computes or checks anything.
 */
namespace lornerex.NorvaBex.API.Interface;

using System;
using System.Collections.Generic;

/// <summary>
/// What changed since the caller's last poll: company, drivers, vehicles, reports, messages, status
/// and (when it changed) the licence counts.
/// </summary>
public class DashBoard
{
	public DashboardStatus Status { get; set; } = new();
	/// <summary>
	/// License and Company have no default, so they stay null unless set. Readers must check them
	/// before use, unlike the lists, which start empty.
	/// </summary>
	public DashBoardLicense? License { get; set; }
	public DashBoardCompany? Company { get; set; }
	public List<DashBoardDriver> Drivers { get; set; } = new();
	public List<DashBoardVehicle> Vehicles { get; set; } = new();
	public List<ReportResult> RecentReports { get; set; } = new();
	public List<LogMessage> Messages { get; set; } = new();
}

/// <summary>
/// The state of the background work at UtcUpToDate.
/// </summary>
public class DashboardStatus
{
	/// <summary>
	/// DateTime.MinValue is the value until a status time is assigned.
	/// </summary>
	public DateTime UtcUpToDate { get; set; } = DateTime.MinValue;
	public bool UpdateInProgress { get; set; }
	public bool PreparingFiles { get; set; }
	public int FilesToLoad { get; set; }
	public int DriversToEvaluate { get; set; }
	public int ReportsToBuild { get; set; }
}

public class DashBoardLicense
{
	/// <summary>
	/// Limits and current counts sit side by side; nothing here keeps DriversInDb within MaxDrivers
	/// or VehiclesInDb within MaxVehicles.
	/// </summary>
	public int MaxDrivers { get; set; }
	public int DriversInDb { get; set; }
	public int MaxVehicles { get; set; }
	public int VehiclesInDb { get; set; }
}

public class DashBoardCompany
{
	public string Identity { get; set; } = "";
	public string Name { get; set; } = "";
}

public class DashBoardDriver
{
	public string Identity { get; set; } = "";
	public string FullName { get; set; } = "";
	public string Email { get; set; } = "";
	public string Phone { get; set; } = "";
	public DateTime? EmploymentEndDate { get; set; }
	public bool IsConfigured { get; set; }
	public bool Archived { get; set; }
	public DriverDocuments? PersonalDocuments { get; set; }
	public DriverEvaluationState State { get; set; }
	/// <summary>
	/// MinValue here stands for a time not yet set, while EmploymentEndDate uses null for that.
	/// </summary>
	public DateTime LastEvaluationTime { get; set; } = DateTime.MinValue;
	public DateTime LastUpdate { get; set; } = DateTime.MinValue;
	public DriverEvaluationOverview? EvaluationOverview { get; set; }
}

public class DashBoardVehicle
{
	public string Identity { get; set; } = "";
	public bool Archived { get; set; }
	/// <summary>
	/// Identification, Documents and EvaluationOverview may be null.
	/// </summary>
	public VehicleIdentification? Identification { get; set; }
	public VehicleDocuments? Documents { get; set; }
	public VehicleEvaluationState State { get; set; }
	public DateTime LastEvaluationTime { get; set; } = DateTime.MinValue;
	public DateTime LastUpdate { get; set; } = DateTime.MinValue;
	public VehicleEvaluationOverview? EvaluationOverview { get; set; }
}
