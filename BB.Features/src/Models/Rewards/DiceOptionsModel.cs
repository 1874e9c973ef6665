/*
 * Immutable dice reward option holding an id, a theme name, an item type and a point value, as
 * given.
 */
using BB.Features.Dice.Common;

namespace BB.Features.Models.Rewards
{
	public class DiceOptionsModel
	{
		public readonly int Id;
		public readonly string ThemeName;
		public readonly DiceItemType ItemType;
		public readonly int Points;
		
		public DiceOptionsModel(int id, string themeName, DiceItemType itemType, int points)
		{
			Id = id;
			ItemType = itemType;
			Points = points;
			ThemeName = themeName;
		}
	}
}
