namespace BB.MonosyneExt.Utils
{
	/// <summary>
	/// Which moment of a state to wait for.
	/// </summary>
	public enum WaitForStateCondition
	{
		Beginning,
		Done
	}
}
