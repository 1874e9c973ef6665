using System.Diagnostics.CodeAnalysis;

namespace BB.Features.Inventory.Achievements.Models
{
	[SuppressMessage("Style", "IDE1006")]
	public enum AchievementCategory
	{
		Gameplay = 1,
		Bingo = 2,
		Slots = 3,
		Specialty = 4,
		// Categories the friend achievements list sorts like the specialty ones; no file gives their numbers.
		City = 5,
		BumpFlipper = 6,
		Collection = 7
	}
}
