namespace BB.MonosyneExt.Utils
{
	/// <summary>
	/// Which moment of a state to wait for.
	/// </summary>
	public enum WaitForStateCondition
	{
		Beginning,
		Done,
		/// <summary>
		/// Another name for Done: the state's enter action has ended.
		/// </summary>
		EndsAsAbsolute = Done,
		Exists,
		/// <summary>
		/// The state is left.
		/// </summary>
		Exit,
		/// <summary>
		/// Another name for Beginning: the state is entered.
		/// </summary>
		Enter = Beginning
	}
}
