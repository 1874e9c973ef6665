/*
 * Flattens one tier model into the values a tier column shows: completion flag, id, points target,
 * and its benefits wrapped as a list data model for the nested benefits table.
 */
using BB.Features.Chef.Domain.Models;
using BB.UI.ModelView;
using Monosyne.MVC;

namespace BB.Features.Chef.External.TiersTablePopup
{
    internal class ChefTierItemViewModel
    {
        public readonly bool IsCompleted;
        public readonly int TierId;
        public readonly IDataModel BenefitsTableDataModel;
        public readonly int TierPoints;

        public ChefTierItemViewModel(ChefTierModel tierModel, bool isCompleted)
        {
            IsCompleted = isCompleted;
            TierId = tierModel.Id;
            TierPoints = tierModel.PointsTarget;
            BenefitsTableDataModel = new SimpleListModel<ChefTierBenefitModel>(tierModel.Benefits);
        }
    }
}
