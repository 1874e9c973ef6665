namespace BB.Features.FeaturedDocks.Models
{
	/// <summary>
	/// Lock states, with Unlocking between Locked and Unlocked.
	/// </summary>
	public enum ItemLockState
	{
		Locked,
		Unlocking,
		Unlocked
	}
}
