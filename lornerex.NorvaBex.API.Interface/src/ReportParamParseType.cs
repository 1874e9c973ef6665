/*
 * Lists, as byte values, how a report parameter is parsed.
 */
namespace lornerex.NorvaBex.API.Interface;

public enum ReportParamParseType : byte
{
	STRING = 0,
	DATETIME = 1,
	INTEGER = 2,
	FLOAT = 3,
	BOOL = 4,

	// values used by the callers
	Bool = 5,
	Boolean = 6,
	Date = 7,
	DateTime = 8,
	Decimal = 9,
	Enumeration = 10,
	/// <summary>
	/// Int is 11, not INTEGER's 2.
	/// </summary>
	Int = 11,
	Integer = 12,
	String = 13,
	Text = 14,
}
