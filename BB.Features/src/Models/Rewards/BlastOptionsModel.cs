/*
 * Immutable reward option for a blast item, holding its id, theme id, item type and point value
 * exactly as passed in.
 */
using BB.Features.Blast.Common.Models;

namespace BB.Features.Models.Rewards
{
	public class BlastOptionsModel
	{
		public readonly int Id;
		public readonly int ThemeId;
		public readonly BlastItemType ItemType;
		public readonly int Points;
		
		public BlastOptionsModel(int id, int themeId, BlastItemType itemType, int points)
		{
			Id = id;
			ThemeId = themeId;
			ItemType = itemType;
			Points = points;
		}
	}
}
