using lornerex.MishmashDB;

namespace lornerex.NorvaBex.Core;

/// <summary>
/// A driver or vehicle waiting in a LockManager queue with the two locks taken for its run;
/// entries sort by the time they were queued.
/// </summary>
internal class LockEntry : IComparable<LockEntry>
{
	private string id;
	private DateTime timestamp;
	private mmLock dataProcessingLock;
	private mmLock evaluationLock;

	internal string GetId() => id;
	internal void SetId(string value) => id = value;
	internal void SetTimestamp(DateTime value) => timestamp = value;
	internal mmLock GetDataProcessingLock() => dataProcessingLock;
	internal void SetDataProcessingLock(mmLock value) => dataProcessingLock = value;
	internal mmLock GetEvaluationLock() => evaluationLock;
	internal void SetEvaluationLock(mmLock value) => evaluationLock = value;

	public int CompareTo(LockEntry other) => timestamp.CompareTo(other.timestamp);
}
