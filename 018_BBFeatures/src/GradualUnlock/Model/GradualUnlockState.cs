namespace BB.Features.GradualUnlock.Model
{
	/// <summary>
	/// Implicit values: Locked is 0 and the default. Unlocking lies between locked and unlocked.
	/// </summary>
	public enum GradualUnlockState
	{
		Locked,
		Unlocking,
		Unlocked
	}
}
