namespace lornerex.NorvaBex.API.Interface;

using System;
using System.Collections.Generic;

/// <summary>
/// A file handed to the API: its name and content.
/// </summary>
public class FileData
{
	public string FileName { get; set; } = "";
	public byte[] Bytes { get; set; } = Array.Empty<byte>();

	public FileData() { }
	public FileData(string fileName, byte[] data) { FileName = fileName; Bytes = data; }

	/// <summary>The content under the older core's name.</summary>
	[System.Text.Json.Serialization.JsonIgnore]
	public byte[] Data { get => Bytes; set => Bytes = value; }
}

/// <summary>
/// What an import found in a file: a driver card or a vehicle unit download.
/// </summary>
public class FileInfo
{
	public string Filename { get; set; } = "";
	public bool Succeeded { get; set; }
	public DriverCardFileInfo? DriverCardFileInfo { get; set; }
	public VehicleFileInfo? VehicleFileInfo { get; set; }
}

public class DriverCardFileInfo
{
	public string FileName { get; set; } = "";
	public bool SignatureOK { get; set; }
	public string SignatureMessage { get; set; } = "";
	public TachoCardInfo CardInformations { get; set; }
	public StringTree DetailedInformations { get; set; }
	public DateTime LastCardDownload { get; set; }
}

public class VehicleFileInfo
{
	public string FileName { get; set; } = "";
	public bool SignatureOK { get; set; }
	public string SignatureMessage { get; set; } = "";
	public Vehicle Vehicle { get; set; }
	public string VIN { get; set; } = "";
	public StringTree DetailedInformations { get; set; }
	public DateTime LastVehicleDownload { get; set; }
}

/// <summary>
/// The decoded content of a file as a tree of texts, for display.
/// </summary>
public class StringTree
{
	public string Value { get; set; } = "";
	public List<StringTree> Children { get; set; } = new();
}
