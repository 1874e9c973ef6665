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
	DRI = 4
}
