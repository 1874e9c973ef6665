/*
 * Immutable craft reward option. Points is nullable, so the option can carry no point value at
 * all, unlike the dice and blast options.
 */
using BB.Features.Craft.Common.Models;

namespace BB.Features.Models.Rewards
{
	public class CraftOptionsModel
	{
		public readonly int Id;
		public readonly string ThemeName;
		public readonly CraftItemType ItemType;
		public readonly int? Points;
		
		public CraftOptionsModel(int id, string themeName, CraftItemType itemType, int? points)
		{
			Id = id;
			ThemeName = themeName;
			ItemType = itemType;
			Points = points;
		}
	}
}
