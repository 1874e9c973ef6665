namespace lornerex.NorvaBex.API.Interface;

public enum VehicleActivityWorkMode : byte
{
	/// <summary>
	/// Zero means solo driving unless crew is set.
	/// </summary>
	SoloDriver = 0,
	Crew = 1,

	// values used by the callers
	MANUAL = 2,
	Solo = 3,
	Team = 4,
}
