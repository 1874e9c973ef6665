namespace BB.Features.GradualUnlock.Model
{
	/// <summary>
	/// Implicit values: Locked is 0 and the default. Unlocking lies between locked and unlocked.
	/// </summary>
	public enum GradualUnlockState
	{
		Locked,
		Unlocking,
		Unlocked,
		// The converter's name for a feature the server does not lock (no popup flow): unlocked.
		NotOpened = Unlocked
	}
}
