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
		Undefined,
		/// <summary>
		/// Other names the payline loop sets after a skip: an autospin or a manual start.
		/// </summary>
		Autospin = Auto,
		Default = Manual
	}
}
