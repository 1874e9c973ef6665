namespace lornerex.NorvaBex.API.Interface;

using System;
using System.Collections.Generic;

/// <summary>
/// An extended serial number of a vehicle unit or sensor (serial, month and year, equipment type,
/// manufacturer), as the VU download import stores it.
/// </summary>
public class ExtendedSerialNumber
{
	public string SerialNumber { get; set; } = "";
	public string MonthYear { get; set; } = "";
	public VehicleEquipmentType Type { get; set; }
	public VehicleManufacturerCode ManufacturerCode { get; set; }

	public override string ToString() => SerialNumber;
}

/// <summary>The abilities a vehicle unit declares (its vuAbility byte).</summary>
public enum VehicleAbility : byte
{
}

/// <summary>One calibration of the vehicle unit by a workshop.</summary>
public class VehicleCalibration
{
	public CalibrationPurpose Purpose { get; set; }
	public string WorkshopName { get; set; } = "";
	public string WorkshopAddress { get; set; } = "";
	public TachoCardInfo WorkshopCard { get; set; } = new();
	public VehicleIdentification VehicleIdentification { get; set; } = new();
	public string WVehicleCharacteristicConstant { get; set; } = "";
	public string KConstantOfrecordingEquipment { get; set; } = "";
	public string TyreSize { get; set; } = "";
	public string AuthorizedSpeed { get; set; } = "";
	public long OldOdomaterValue { get; set; }
	public long NewOdomaterValue { get; set; }
	public DateTime NextCalibrationDate { get; set; } = DateTime.MinValue;

	/// <summary>The date the vehicle's evaluation overview takes as its next calibration date.</summary>
	public DateTime Date => NextCalibrationDate;
	public Nation CalibrationCountry { get; set; }
	public DateTime CalibrationCountryTimeStamp { get; set; } = DateTime.MinValue;
}

/// <summary>A motion sensor paired with the vehicle unit.</summary>
public class VehicleSensorPaired
{
	public ExtendedSerialNumber SensorSerialNumber { get; set; } = new();
	public string SensorApprovalNumber { get; set; } = "";
	public DateTime SensorPairingDate { get; set; } = DateTime.MinValue;
}

/// <summary>An external GNSS facility coupled with the vehicle unit.</summary>
public class VehicleSensorExternalGNSSCoupled
{
	public ExtendedSerialNumber SensorCoupled { get; set; } = new();
	public string SensorApprovalNumber { get; set; } = "";
	public DateTime SensorCouplingDate { get; set; } = DateTime.MinValue;
}
