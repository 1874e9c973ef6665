namespace lornerex.NorvaBex.API.Interface;

/// <summary>
/// No explicit numbers, so declaration order sets them and inserting a member renumbers later ones.
/// </summary>
public enum VehicleEvaluationState
{
	/// <summary>Update check should be run first</summary>
	UpdateRequired,

	/// <summary>Update check in progress</summary>
	UpdateInProgress,

	/// <summary>Update check failed.</summary>
	UpdateFailed,

	UpToDate,

	// values used by the callers
	Evaluated = 4,
	Evaluating = 5,
	NotEvaluated = 6,
	ReadyForWork = 7,
	waiting = 8,
	NoData = 9,
}
