/*
 * Base for quest tiles: each tile gets a new downloading context tied to its id, and IsLoaded
 * stays true until a preload records a failure.
 */
namespace BB.Features.QuestsV2.QuestsScreen.Models
{
	public abstract class QuestTileModel
	{
		public readonly string Id;
		public readonly QuestTileAssetModel AssetModel;
		public readonly DownloadingTileContext DownloadingContext;

		protected QuestTileModel(string id, QuestTileAssetModel assetModel)
		{
			Id = id;
			this.AssetModel = assetModel;
			DownloadingContext = new DownloadingTileContext(Id);
		}

		public bool IsLoaded => DownloadingContext.DownloadedSuccessfully;
	}
}
