/*
 * Byte-backed equipment types, numbered 0 to 19 in the same order as TachoCardType.
 */
namespace lornerex.NorvaBex.API.Interface;

public enum VehicleEquipmentType : byte
{
	Reserved = 0,
	DriverCard = 1,
	WorkshopCard = 2,
	ControlCard = 3,
	CompanyCard = 4,
	ManufacturingCard = 5,
	VehicleUnit = 6,
	MotionSensor = 7,
	GNSSFacility = 8,
	RemoteCommunicationModule = 9,
	ITSInterfaceModule = 10,
	Plaque = 11,
	M1N1Adapter = 12,
	EuropeanRootCA = 13,
	MemberStateCA = 14,
	ExternalGNSSConnection = 15,
	Unused = 16,
	DriverCardSign = 17,
	WorkshopCardSign = 18,
	VehicleUnitSign = 19,
	/// <summary>
	/// RFU takes 255, the highest byte value, not 20.
	/// </summary>
	RFU = 255
}
