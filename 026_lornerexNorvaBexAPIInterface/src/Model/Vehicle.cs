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

	/// <summary>The vehicle's key under its older name (the older core keys vehicles by plate).</summary>
	[System.Text.Json.Serialization.JsonIgnore]
	public string LicensePlate { get => Identity; set => Identity = value; }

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
	public string ManufacturerAddress { get; set; } = "";
	public string VehiclePartNumber { get; set; } = "";
	public string VehicleSerialNumber { get; set; } = "";
	public VehicleSoftwareIdentification SoftwareIdentification { get; set; } = new();
	public DateTime VehicleManufacturingDate { get; set; } = DateTime.MinValue;
	public string VehicleApprovalNumber { get; set; } = "";
	public string VehicleGeneration { get; set; } = "";
	public int VehicleAbility { get; set; }
	public string VehicleDigitalMapVersion { get; set; } = "";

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
	public DateTime DownloadTime { get; set; } = DateTime.MinValue;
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
	public TachoCardInfo CardInfo { get; set; } = new();

	public MediumTimeIntervals DriverSlotCardInsertionsInternal { get; set; } = new();
	public MediumTimeIntervals CoDriverSlotCardInsertionsInternal { get; set; } = new();
	public DriverWorkPeriods WorkPeriodsInternal { get; set; } = new();
}

public class VehicleSoftwareIdentification
{
	public string VehicleSoftwareVersion { get; set; } = "";
	public DateTime VehicleSoftInstallationDate { get; set; } = DateTime.MinValue;
}

public class VehicleEventsAndFaults
{
	public List<VehicleEvent> Events { get; set; } = new();
	public List<VehicleFault> Faults { get; set; } = new();
	public List<VehicleOverSpeedingControlData> OverSpeedingControls { get; set; } = new();
	public List<VehicleOverSpeedingEvent> OverSpeedingEvents { get; set; } = new();
	public List<VehicleTimeAdjustment> TimeAdjustments { get; set; } = new();
	public List<VehicleTimeAdjustmentGNSS> TimeAdjustmentsGNSS { get; set; } = new();
}

/// <summary>
/// A fault (VehicleEvent: an event) recorded by the vehicle unit, with the cards in the slots at its begin and end.
/// </summary>
public class VehicleFault
{
	public string Identity { get; set; } = "";
	public EventFaultType Type { get; set; }
	public EventFaultRecordPurpose Purpose { get; set; }
	public DateTime TimeBegin { get; set; }
	public DateTime TimeEnd { get; set; }
	public string DriverCardBegin { get; set; } = "";
	public string DriverCardEnd { get; set; } = "";
	public string CoDriverCardBegin { get; set; } = "";
	public string CoDriverCardEnd { get; set; } = "";
	public VehicleManufacturerCode ManufacturerCode { get; set; }
	public int ManufacturerSpecificErrorCode { get; set; }
}

public class VehicleEvent
{
	public string Identity { get; set; } = "";
	public EventFaultType Type { get; set; }
	public EventFaultRecordPurpose Purpose { get; set; }
	public DateTime TimeBegin { get; set; }
	public DateTime TimeEnd { get; set; }
	public string DriverCardBegin { get; set; } = "";
	public string DriverCardEnd { get; set; } = "";
	public string CoDriverCardBegin { get; set; } = "";
	public string CoDriverCardEnd { get; set; } = "";
	public VehicleManufacturerCode ManufacturerCode { get; set; }
	public int ManufacturerSpecificErrorCode { get; set; }
	public int SimilarEventsNumber { get; set; }
}

public class VehicleOverSpeedingControlData
{
	public string Identity { get; set; } = "";
	public DateTime FirstOverspeedSince { get; set; }
	public int NumberOfOverspeedingSince { get; set; }
}

public class VehicleOverSpeedingEvent
{
	public string Identity { get; set; } = "";
	public EventFaultType Type { get; set; }
	public EventFaultRecordPurpose Purpose { get; set; }
	public DateTime TimeBegin { get; set; }
	public DateTime TimeEnd { get; set; }
	public int MaxSpeedValue { get; set; }
	public int AverageSpeedValue { get; set; }
	public int SimilarEventsNumber { get; set; }
	public string DriverCardBegin { get; set; } = "";
}

/// <summary>
/// A change of the vehicle unit's clock (by a workshop, or from GNSS).
/// </summary>
public class VehicleTimeAdjustment
{
	public string Identity { get; set; } = "";
	public DateTime OldTimeValue { get; set; }
	public DateTime NewTimeValue { get; set; }
	public string WorkshopName { get; set; } = "";
	public string WorkshopAddress { get; set; } = "";
	public string WorkshopCard { get; set; } = "";
}

public class VehicleTimeAdjustmentGNSS
{
	public string Identity { get; set; } = "";
	public DateTime OldTimeValue { get; set; }
	public DateTime NewTimeValue { get; set; }
}

public class VehicleTechnicalData
{
	public VehicleIdentification Identification { get; set; } = new();
}
