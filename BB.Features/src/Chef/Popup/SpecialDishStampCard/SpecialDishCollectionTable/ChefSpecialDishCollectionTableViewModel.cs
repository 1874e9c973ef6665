/*
 * Table data source that lays the dish view models out as a single row, one column per dish in
 * list order. A column outside 0..Count-1 yields null instead of throwing.
 */
using System.Collections.Generic;
using BB.Features.Chef.Popup.SpecialDishStampCard.SpecialDishCollectionTable.ViewModels;
using Monosyne.MVC;

namespace BB.Features.Chef.Popup.SpecialDishStampCard.SpecialDishCollectionTable
{
    internal class ChefSpecialDishCollectionTableViewModel : AbstractTableModel
    {
        private readonly IReadOnlyList<ChefSpecialDishViewModelBase> _models;

        public ChefSpecialDishCollectionTableViewModel(IReadOnlyList<ChefSpecialDishViewModelBase> models)
        {
            _models = models;
        }

        public override int RowsCount => 1;
        public override int ColumnsCount => _models.Count;

        public override object Data(Index index) =>
            index.Column >= 0 && index.Column < _models.Count ? _models[index.Column] : null;
    }
}
