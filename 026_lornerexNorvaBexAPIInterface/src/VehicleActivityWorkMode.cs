namespace lornerex.NorvaBex.API.Interface;

public enum VehicleActivityWorkMode : byte
{
	/// <summary>
	/// Zero means solo driving unless crew is set.
	/// </summary>
	SoloDriver = 0,
	Crew = 1
}
