/*
 * Immutable hidden-objects reward option keyed by theme id. Its nullable Points lets the option
 * exist without a point value.
 */
using BB.Features.HiddenObjects.Common.Models;

namespace BB.Features.Models.Rewards
{
	public class HiddenObjectsOptionsModel
	{
		public readonly int Id;
		public readonly int ThemeId;
		public readonly HiddenObjectsItemType ItemType;
		public readonly int? Points;
		
		public HiddenObjectsOptionsModel(int id, int themeId, HiddenObjectsItemType itemType, int? points)
		{
			Id = id;
			ThemeId = themeId;
			ItemType = itemType;
			Points = points;
		}
	}
}
