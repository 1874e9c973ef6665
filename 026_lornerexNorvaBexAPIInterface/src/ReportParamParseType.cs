namespace lornerex.NorvaBex.API.Interface;

/// <summary>
/// STRING is zero and therefore the default parse type.
/// </summary>
public enum ReportParamParseType : byte
{
	STRING = 0,
	DATETIME = 1,
	INTEGER = 2,
	FLOAT = 3,
	BOOL = 4
}
