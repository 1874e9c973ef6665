/*
 * Builds the popup's data from the tiers table model: a one-row table with one column per tier,
 * each marked completed when its id is at most the last completed tier id, plus that tier's index
 * for the initial scroll.
 */
using System.Linq;
using BB.Features.Chef.Domain.Models;
using BB.Features.Infra;
using Monosyne.MVC;

namespace BB.Features.Chef.External.TiersTablePopup
{
    internal class ChefTiersTablePopupViewModel
    {
        public readonly int InitialTierIndex;
        public readonly IDataModel TableDataModel;

        public ChefTiersTablePopupViewModel(ChefTiersTableModel model)
        {
            InitialTierIndex = model.GetTierIndexById(model.LastCompletedTierId);
            TableDataModel = new SimpleTableModel<ChefTierItemViewModel>(
                1,
                model.Tiers.Length,
                model.Tiers
                    .Select(m => new ChefTierItemViewModel(m, m.Id <= model.LastCompletedTierId))
                    .ToArray(),
                TableFillType.LeftToRightTopToBottom
            );
        }
    }
}
