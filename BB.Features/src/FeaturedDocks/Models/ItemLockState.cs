namespace BB.Features.FeaturedDocks.Models
{
	/// <summary>
	/// Lock states, with Unlocking between Locked and Unlocked.
	/// </summary>
	public enum ItemLockState
	{
		Locked,
		Unlocking,
		Unlocked,
		// The name of Locked that BB.App's Facelift chef widget view reads (its "inactive" state).
		Inactive = Locked
	}
}
