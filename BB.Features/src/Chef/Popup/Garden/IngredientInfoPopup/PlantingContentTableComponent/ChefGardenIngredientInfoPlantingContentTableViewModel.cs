/*
 * Adapts a list of planting item view models to a one-row table, where item i is the cell in
 * column i.
 */
using System.Collections.Generic;

using Monosyne.MVC;

namespace BB.Features.Chef.Popup.Garden.IngredientInfoPopup.PlantingContentTableComponent
{
    internal class ChefGardenIngredientInfoPlantingContentTableViewModel : AbstractTableModel
    {
        private readonly IReadOnlyList<ChefGardenIngredientInfoPlantingContentViewModel> _models;

        public ChefGardenIngredientInfoPlantingContentTableViewModel(IReadOnlyList<ChefGardenIngredientInfoPlantingContentViewModel> models) => _models = models;
        public override int RowsCount => 1;
        public override int ColumnsCount => _models.Count;

        /// <summary>
        /// Columns outside the list return null instead of throwing.
        /// </summary>
        public override object Data(Index index) =>
            index.Column >= 0 && index.Column < _models.Count ? _models[index.Column] : null;
    }
}
