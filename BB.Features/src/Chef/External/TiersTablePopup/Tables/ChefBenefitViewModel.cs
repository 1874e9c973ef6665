/*
 * Pairs a benefit with a parity flag from its list position, so indexes 0 and 2 are even and 1 is
 * odd.
 */
using BB.Features.Chef.Domain.Models;

namespace BB.Features.Chef.External.TiersTablePopup.Tables
{
    internal class ChefBenefitViewModel
    {
        public readonly bool IsEven;
        public readonly ChefTierBenefitModel Model;

        public ChefBenefitViewModel(int itemIndex, ChefTierBenefitModel model)
        {
            IsEven = itemIndex % 2 == 0;
            Model = model;
        }
    }
}
