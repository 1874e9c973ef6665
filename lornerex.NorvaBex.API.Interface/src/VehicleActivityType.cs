namespace lornerex.NorvaBex.API.Interface;

/// <summary>
/// Zero is unknown, so an unset activity reads as UNK.
/// </summary>
public enum VehicleActivityType : byte
{
	///<summary>Unknown: UNK</summary>
	UNK = 0,

	///<summary>Break / rest: BRK</summary>
	BRK = 1,

	///<summary>Availability: AVA</summary>
	AVA = 2,

	///<summary>Work: WRK</summary>
	WRK = 3,

	///<summary>Driving: DRI</summary>
	DRI = 4,

	// values used by the callers
	Availability = 5,
	Drive = 6,
	Driving = 7,
	None = 8,
	OutOfScopeRest = 9,
	OutOfScopeWork = 10,
	Rest = 11,
	Unavailable = 12,
	Work = 13,
}
