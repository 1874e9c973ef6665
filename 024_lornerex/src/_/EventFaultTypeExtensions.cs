using lornerex.NorvaBex.API.Interface;

namespace 쯒;

internal static class EventFaultTypeExtensions
{
	/// <summary>Tachograph event codes are 0x00–0x2F (general, VU security, motion sensor security); faults follow from 0x30.</summary>
	public static bool IsEvent(this EventFaultType c) => (byte)c < 0x30;
}
