namespace lornerex.NorvaBex.API.Interface;

/// <summary>Event or fault: the kinds the screens and the timeline tell apart by code.</summary>
internal static class EventFaultTypeExtensions
{
	/// <summary>Tachograph event codes are 0x00–0x2F (general, VU security, motion sensor security); faults follow from 0x30.</summary>
	public static bool IsEvent(this EventFaultType c) => (byte)c < 0x30;

	public static bool IsFault(this EventFaultType c) => (byte)c >= 0x30;
}
