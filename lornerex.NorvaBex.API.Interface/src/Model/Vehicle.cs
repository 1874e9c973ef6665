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
	public ExtendedSerialNumber VehicleSerialNumber { get; set; } = new();
	public VehicleSoftwareIdentification SoftwareIdentification { get; set; } = new();
	public DateTime VehicleManufacturingDate { get; set; } = DateTime.MinValue;
	public string VehicleApprovalNumber { get; set; } = "";
	public string VehicleGeneration { get; set; } = "";
	public VehicleAbility VehicleAbility { get; set; }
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

	/// <summary>
	/// The download as the vehicle-unit download service describes it: the vehicle's location id and
	/// VIN, the event that made it, who took it, and when the file was made, taken and uploaded
	/// (an upload still open has no end time).
	/// </summary>
	[DB] public string OPERLOC { get; set; } = "";
	[DB] public string C_VIN { get; set; } = "";
	[DB] public string Event_Name { get; set; } = "";
	[DB] public string Event_Type { get; set; } = "";
	[DB] public string Model { get; set; } = "";
	[DB] public string RefferedLocationWithHashTags { get; set; } = "";
	[DB] public string User_Id { get; set; } = "";
	[DB] public DateTime DownloadDate { get; set; } = DateTime.MinValue;
	[DB] public DateTime FileCreateTime { get; set; } = DateTime.MinValue;
	[DB] public long FileSize { get; set; }
	[DB] public DateTime? FileUploadStartTime { get; set; }
	[DB] public DateTime? FileUploadEndTime { get; set; }
	[DB] public DateTime UploadAvailableTime { get; set; } = DateTime.MinValue;

	/// <summary>The download's time as the download service records it (the vehicle service orders the service's files by it).</summary>
	public DateTime dbDateTime => DownloadDate;
}

public class VehicleDownloadFileInfo
{
	public string FileName { get; set; } = "";
	public string FileHash { get; set; } = "";
	public DateTime DownloadTime { get; set; } = DateTime.MinValue;

	/// <summary>The download service's description of the file (see Vehicle_Download).</summary>
	public string OPERLOC { get; set; } = "";
	public string C_VIN { get; set; } = "";
	public string Event_Name { get; set; } = "";
	public string Event_Type { get; set; } = "";
	public string Model { get; set; } = "";
	public string RefferedLocationWithHashTags { get; set; } = "";
	public string User_Id { get; set; } = "";
	public DateTime FileCreateTime { get; set; } = DateTime.MinValue;
	public long FileSize { get; set; }
	public DateTime? FileUploadEndTime { get; set; }
	public DateTime? FileUploadStartTime { get; set; }
	public DateTime UploadAvailableTime { get; set; } = DateTime.MinValue;
	public int Index { get; set; }

	public VehicleDownloadFileInfo() { }

	public VehicleDownloadFileInfo(string operloc, string vin, string eventName, string eventType, string model, string refferedLocationWithHashTags, string userId,
		DateTime downloadDate, DateTime fileCreateTime, string fileName, long fileSize, DateTime? fileUploadEndTime, DateTime? fileUploadStartTime, DateTime uploadAvailableTime,
		string fileHash, int index)
	{
		OPERLOC = operloc; C_VIN = vin; Event_Name = eventName; Event_Type = eventType; Model = model; RefferedLocationWithHashTags = refferedLocationWithHashTags; User_Id = userId;
		DownloadTime = downloadDate; FileCreateTime = fileCreateTime; FileName = fileName; FileSize = fileSize; FileUploadEndTime = fileUploadEndTime; FileUploadStartTime = fileUploadStartTime;
		UploadAvailableTime = uploadAvailableTime; FileHash = fileHash; Index = index;
	}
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
	public List<VehicleCalibration> VehicleCalibrations { get; set; } = new();
	public List<VehicleSensorPaired> SensorsPaired { get; set; } = new();
	public List<VehicleSensorExternalGNSSCoupled> SensorsExternalGNSSCoupled { get; set; } = new();
}
