/*
 * Immutable bundle for the tiers popup controller: the chef id used for resource paths, the tiers
 * table model, and a tier id to focus, where 0 or less means none.
 */
using BB.Features.Chef.Domain.Models;

namespace BB.Features.Chef.External.TiersTablePopup
{
    internal class ChefTiersTablePopupControllerParameters
    {
        public readonly int ChefId;
        public readonly ChefTiersTableModel TableModel;
        public readonly int SelectedTierId;

        public ChefTiersTablePopupControllerParameters(int chefId, ChefTiersTableModel tableModel, int selectedTierId )
        {
            ChefId = chefId;
            TableModel = tableModel;
            SelectedTierId = selectedTierId;
        }
    }
}
