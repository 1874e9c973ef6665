/*
 * Shows the tile view models as one row with one column per tile, so 4 tiles give a 1x4 table;
 * Data returns the model at the index's column.
 */
using System.Collections.Generic;
using Monosyne.MVC;

namespace BB.Features.QuestsV2.QuestsScreen.Tabs.DailyTab.Views.Components.TileTable
{
	internal class DailyQuestTilesTableModel : AbstractTableModel
	{
		private readonly IReadOnlyList<DailyQuestTileViewModel> _tileViewModels;

		public DailyQuestTilesTableModel(IReadOnlyList<DailyQuestTileViewModel> tileViewModels)
		{
			_tileViewModels = tileViewModels;
		}

		public override int RowsCount => 1;
		public override int ColumnsCount => _tileViewModels.Count;

		public override object Data(Index index)
		{
			return _tileViewModels[index.Column];
		}
	}
}
