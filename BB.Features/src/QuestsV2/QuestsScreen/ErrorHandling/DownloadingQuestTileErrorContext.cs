/*
 * Wraps a tile's downloading context as an error context that carries the tile id and all its
 * download errors as one string.
 */
using BB.Features.QuestsV2.QuestsScreen.Models;

namespace BB.Features.QuestsV2.QuestsScreen.ErrorHandling
{
	internal class DownloadingQuestTileErrorContext : QuestTileErrorContext
	{
		public readonly string downloadingErrorContext;

		public DownloadingQuestTileErrorContext(DownloadingTileContext downloadingTileContext) : base(downloadingTileContext.Id)
		{
			downloadingErrorContext = downloadingTileContext.GetErrorContext();
		}
	}
}
