/*
 * Immutable pick-pack reward option. The item type is referenced through the PickPack qualifier,
 * and id and points are stored as given.
 */
namespace BB.Features.Models.Rewards
{
	public class PickPackOptionsModel
	{
		public readonly int Id;
		public readonly string ThemeName;
		public readonly PickPack.PickPackItemType ItemType;
		public readonly int Points;

		public PickPackOptionsModel(int id, string themeName, PickPack.PickPackItemType itemType, int points)
		{
			Id = id;
			ThemeName = themeName;
			ItemType = itemType;
			Points = points;
		}
	}
}
