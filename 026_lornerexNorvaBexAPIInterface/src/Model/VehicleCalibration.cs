namespace lornerex.NorvaBex.API.Interface;

using System;

/// <summary>
/// A calibration of the vehicle unit, as the vehicle service reads it.
/// </summary>
public class VehicleCalibration
{
	public DateTime NextCalibrationDate { get; set; } = DateTime.MinValue;

	/// <summary>The date the vehicle's evaluation overview takes as its next calibration date.</summary>
	public DateTime Date => NextCalibrationDate;
}
