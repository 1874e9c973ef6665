/*
 * Items that can be locked, with implicit values 0, 1 and 2.
 */
namespace BB.Features.GradualUnlock.Model
{
	public enum GradualUnlockLockableItem
	{
		LobbyIcon,
		RoomIcon,
		FeaturedDocks
	}
}
