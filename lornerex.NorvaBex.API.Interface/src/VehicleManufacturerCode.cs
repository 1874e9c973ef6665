/*
 * Byte manufacturer codes written in hex, with Unknown as 0.
 */
namespace lornerex.NorvaBex.API.Interface;

public enum VehicleManufacturerCode : byte
{
	Unknown = 0,
	ACTIA = 0x10,
	GieseckeDevrient = 0x40,
	GEMPlus = 0x41,
	OSCARD = 0x80,
	SETEC = 0xA0,
	SiemensVDO = 0xA1,
	Stoneridge = 0xA2,
	TachoControl = 0xAA
}
