/*
 * Byte-backed condition kinds; apart from Reserved, each comes as a begin/end pair.
 */
namespace lornerex.NorvaBex.API.Interface;

public enum SpecificConditionType : byte
{
	Reserved = 0,
	OutOfScopeBegin = 1,
	OutOfScopeEnd = 2,
	FerryTrainCrossingBegin = 3,
	FerryTrainCrossingEnd = 4
}
