namespace lornerex.NorvaBex.API.Interface;

public enum ReportResultState
{
	/// <summary>
	/// Zero is the default, so an unset result reads as still processing.
	/// </summary>
	Processing = 0,
	Success = 1,
	Error = 2
}
