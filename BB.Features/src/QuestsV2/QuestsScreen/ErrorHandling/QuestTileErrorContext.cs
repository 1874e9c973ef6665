/*
 * Base error context for quest tiles: every report is tagged with the Quests domain and a fixed
 * message, and keeps the tile id.
 */
using BB.Features.ErrorHandling.ErrorReporter;

namespace BB.Features.QuestsV2.QuestsScreen.ErrorHandling
{
	internal class QuestTileErrorContext : ErrorContextBase
	{
		public readonly string tileId;
		public override DomainCode DomainCode => DomainCode.Quests;
		public override string DomainMessage => "Quests error.";

		public QuestTileErrorContext(string tileId)
		{
			this.tileId = tileId;
		}
	}
}
