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
		Enter = Beginning,
		/// <summary>
		/// The state's enter action has ended, waited for even when the state is active already
		/// (its next run).
		/// </summary>
		BecameIfIs = Exit + 1,
		/// <summary>
		/// The run of the state's enter action now going on ends; at once when none is running.
		/// </summary>
		CurrentStateEnd = Exit + 2,
		/// <summary>
		/// Other names: at once when the state is active, else when it is entered (Entering,
		/// StateChanged, Any) or its enter action has ended (IsOrBecameIfNot).
		/// </summary>
		Entering = Beginning,
		StateChanged = Beginning,
		Any = Beginning,
		IsOrBecameIfNot = Done,
		/// <summary>
		/// Another name for Exit: at once when the state is not active, else when it is left.
		/// </summary>
		NotInState = Exit
	}
}
