/*
 * Lays the seed button models out as a table with a single row and one column per model.
 */
using System.Collections.Generic;
using Monosyne.MVC;

namespace BB.Features.Chef.Popup.Garden.SeedsMenu.Models {
	internal class ChefGardenSeedsMenuTableViewModel : AbstractTableModel {
		private readonly IReadOnlyList<ChefGardenSeedButtonViewModelBase> _models;

		public ChefGardenSeedsMenuTableViewModel(IReadOnlyList<ChefGardenSeedButtonViewModelBase> models) {
			_models = models;
		}

		public override int RowsCount {
			get { return 1; }
		}

		public override int ColumnsCount {
			get { return _models.Count; }
		}

		/// <summary>
		/// The row index is ignored. With 3 models, columns 0 to 2 return a model, and column 3 or
		/// −1 returns null.
		/// </summary>
		public override object Data(Index index) {
			return (index.Column >= 0 && index.Column < _models.Count)
				? _models[index.Column]
				: null;
		}
	}
}
