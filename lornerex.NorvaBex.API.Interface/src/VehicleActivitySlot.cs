namespace lornerex.NorvaBex.API.Interface;

public enum VehicleActivitySlot : byte
{
	/// <summary>
	/// Byte-backed; the default value is the driver slot.
	/// </summary>
	Driver = 0,
	CoDriver = 1,

	// values used by the callers
	Codriver = 2,
}
