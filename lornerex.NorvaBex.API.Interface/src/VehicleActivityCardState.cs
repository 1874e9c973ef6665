namespace lornerex.NorvaBex.API.Interface;

public enum VehicleActivityCardState : byte
{
	/// <summary>
	/// Inserted is zero, so a default value reads as inserted.
	/// </summary>
	Inserted = 0,
	Removed = 1,

	// values used by the callers
	None = 2,
	OUT = 3,
}
