/*
 * A tile with only an id and an asset model, sharing the base tile's download tracking.
 */
using BB.Features.QuestsV2.QuestsScreen.Models;

namespace BB.Features.QuestsV2.QuestsScreen.Tabs.DailyTab.Models
{
	public class PromoTileModel : QuestTileModel
	{
		public PromoTileModel(string id, QuestTileAssetModel assetModel) : base(id, assetModel) { }
	}
}
