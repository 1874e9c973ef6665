namespace lornerex.NorvaBex.API.Interface;

public enum ReportResultState
{
	/// <summary>
	/// Zero is the default, so an unset result reads as still processing.
	/// </summary>
	Processing = 0,
	Success = 1,
	Error = 2,

	// values used by the callers
	Complete = 3,
	Failed = 4,
	Finished = 5,
	Loading = 6,
	None = 7,
	Pending = 8,
	Ready = 9,
}
