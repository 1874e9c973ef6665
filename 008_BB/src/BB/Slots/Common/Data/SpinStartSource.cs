namespace BB.Slots.Common.Data
{
	/// <summary>
	/// Records what started a spin, with Undefined declared last rather than first.
	/// </summary>
	public enum SpinStartSource
	{
		Manual,
		Auto,
		OneTime,
		Response,
		Undefined
	}
}
