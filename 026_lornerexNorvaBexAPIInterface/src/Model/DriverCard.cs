namespace lornerex.NorvaBex.API.Interface;

using System;
using System.Collections.Generic;

/// <summary>
/// A driver card of a driver with its downloads (files read from it).
/// </summary>
public class DriverCard
{
	[DBIdentity]
	public string FullCardNumber { get; set; } = "";

	[DB]
	public DateTime LastCardDownload { get; set; } = DateTime.MinValue;

	[DB]
	public DriverCardInformations CardInformations { get; set; } = new();

	[DBFolder]
	public List<DriverCard_Download> Downloads { get; set; } = new();
}

public class DriverCardInformations
{
	public DateTime CardExpiry { get; set; } = DateTime.MinValue;
	public FullName CardHolder { get; set; }
}

/// <summary>
/// One file read from a driver card; the file itself is the blob Data.
/// </summary>
public class DriverCard_Download
{
	[DBIdentity]
	public string FileHash { get; set; } = "";

	[DB]
	public string FileName { get; set; } = "";

	[DB]
	public DateTime LastCardDownload { get; set; } = DateTime.MinValue;

	[DBData]
	public byte[] Data { get; set; }
}

/// <summary>
/// A downloaded file of a driver as the file lists show it.
/// </summary>
public class DriverDownloadFileInfo
{
	public string FullCardNumber { get; set; } = "";
	public string FileName { get; set; } = "";
	public string FileHash { get; set; } = "";
	public DateTime DownloadTime { get; set; } = DateTime.MinValue;
}

/// <summary>
/// An event or fault recorded on a driver card, as the card panel lists it.
/// </summary>
public class DriverCardEventItem
{
	public EventFaultKey Key { get; set; }
	public EventFaultType EventType => Key.Type;
	public DateTime? TimeBegin { get; set; }
	public DateTime? TimeEnd { get; set; }
	public string VehicleRegistrationIdentification { get; set; } = "";
	public string LastVehicleNumberSign { get; set; } = "";
	public string LastVehicleType { get; set; } = "";
}
