/*
 * Numbers each card or equipment type a tachograph record can name, from 0 to 20.
 */
namespace lornerex.NorvaBex.API.Interface;

public enum TachoCardType
{
	Reserved = 0,
	DriverCard = 1,
	WorkshopCard = 2,
	ControlCard = 3,
	CompanyCard = 4,
	ManufactoringCard = 5,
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
	/// RFU is 20 here, whereas VehicleEquipmentType uses 255.
	/// </summary>
	RFU = 20
}
