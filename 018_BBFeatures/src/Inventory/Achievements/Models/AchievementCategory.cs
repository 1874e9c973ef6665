using System.Diagnostics.CodeAnalysis;

namespace BB.Features.Inventory.Achievements.Models
{
	[SuppressMessage("Style", "IDE1006")]
	public enum AchievementCategory
	{
		Gameplay = 1,
		Bingo = 2,
		Slots = 3,
		Specialty = 4
	}
}
