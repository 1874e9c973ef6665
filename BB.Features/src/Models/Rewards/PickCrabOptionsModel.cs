/*
 * Immutable pick-crab reward option holding an id, a theme name, an item type and a point value,
 * stored as given.
 */
using BB.Features.PickCrab.Common.Models;

namespace BB.Features.Models.Rewards
{
	public class PickCrabOptionsModel
	{
		public readonly int Id;
		public readonly string ThemeName;
		public readonly PickCrabItemType ItemType;
		public readonly int Points;

		public PickCrabOptionsModel(int id, string themeName, PickCrabItemType itemType, int points)
		{
			Id = id;
			ThemeName = themeName;
			ItemType = itemType;
			Points = points;
		}
	}
}
