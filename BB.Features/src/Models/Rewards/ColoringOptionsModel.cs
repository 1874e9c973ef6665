/*
 * Immutable reward option for a coloring item, with id, theme id, item type, points, and the pack
 * key and pack name, stored without validation.
 */
using BB.Features.Coloring.Common.Models;

namespace BB.Features.Models.Rewards
{
	public class ColoringOptionsModel
	{
		public readonly int Id;
		public readonly int ThemeId;
		public readonly ColoringItemType ItemType;
		public readonly int Points;
		public readonly string PackKey;
		public readonly string PackName;

		public ColoringOptionsModel(int id, int themeId, ColoringItemType itemType, int points, string packKey, string packName)
		{
			Id = id;
			ThemeId = themeId;
			ItemType = itemType;
			Points = points;
			PackKey = packKey;
			PackName = packName;
		}
	}
}
