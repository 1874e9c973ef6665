namespace lornerex.NorvaBex.API.Interface;

using System;
using System.Collections.Generic;

/// <summary>
/// A vehicle of the company: identification, documents, downloads, data and evaluation.
/// </summary>
public class Vehicle
{
	[DBIdentity]
	public string Identity { get; set; } = "";

	[DB]
	public bool Archived { get; set; }

	[DB]
	public DateTime ArchivedTime { get; set; } = DateTime.MinValue;

	[DB]
	public VehicleIdentification Identification { get; set; } = new();

	[DB]
	public VehicleDocuments Documents { get; set; } = new();

	[DBFolder]
	public List<Vehicle_Download> Downloads { get; set; } = new();

	[DBObject]
	public VehicleData VehicleData { get; set; }

	[DBObject]
	public VehicleEvaluation Evaluation { get; set; }
}

public class VehicleIdentification
{
	public string VehicleRegistrationNumber { get; set; } = "";
	public string VehicleIdentificationNumber { get; set; } = "";
	public Nation VehicleRegistrationNation { get; set; }
	public string ManufacturerName { get; set; } = "";

	public override string ToString() => VehicleRegistrationNumber;
}

/// <summary>
/// Validity dates of a vehicle's inspections.
/// </summary>
public class VehicleDocuments
{
	public DateTime? StkValidUntil { get; set; }
	public DateTime? EmissionValidUntil { get; set; }
	public DateTime? ServiceDate { get; set; }
}

/// <summary>
/// One file read from a vehicle unit; the file itself is the blob Data.
/// </summary>
public class Vehicle_Download
{
	[DBIdentity]
	public string FileHash { get; set; } = "";

	[DB]
	public string FileName { get; set; } = "";

	[DB]
	public DateTime TimeEnd { get; set; } = DateTime.MinValue;

	[DBData]
	public byte[] Data { get; set; }
}

public class VehicleDownloadFileInfo
{
	public string FileName { get; set; } = "";
	public string FileHash { get; set; } = "";
}

public class VehicleCompany
{
}

/// <summary>
/// A card used in the vehicle, with its insertions per slot and work periods.
/// </summary>
public class VehicleCard
{
	[DBIdentity]
	public string FullCardNumber { get; set; } = "";

	[DB]
	public VehicleCardInfo CardInfo { get; set; } = new();

	public MediumTimeIntervals DriverSlotCardInsertionsInternal { get; set; } = new();
	public MediumTimeIntervals CoDriverSlotCardInsertionsInternal { get; set; } = new();
	public DriverWorkPeriods WorkPeriodsInternal { get; set; } = new();
}

public class VehicleCardInfo
{
}

public class VehicleEventsAndFaults
{
	public List<VehicleEvent> Events { get; set; } = new();
	public List<VehicleFault> Faults { get; set; } = new();
}

public class VehicleEvent
{
}

public class VehicleFault
{
}

public class VehicleTechnicalData
{
	public VehicleIdentification Identification { get; set; } = new();
}
