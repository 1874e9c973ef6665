/*
 * Picks the view used for a tile; ViewId joins skin and type, so skin S and type T give "S/T", and
 * the tile binding uses it as its cache key.
 */
namespace BB.Features.QuestsV2.QuestsScreen.Models
{
	public class QuestTileAssetModel
	{
		public readonly QuestsScreenTileType TileType;
		public readonly string Skin;

		public QuestTileAssetModel(QuestsScreenTileType tileType, string skin)
		{
			TileType = tileType;
			Skin = skin;
		}

		public string ViewId => $"{Skin}/{TileType}";
	}
}
