using System;

namespace BB.Features.Chef.Domain.Models
{
    /// <summary>
    /// The tooltip of a pantry pass benefit, which also names the benefit's tier.
    /// </summary>
    public class ChefPantryPassBenefitTooltipModel : ChefPantryPassTooltipModel
    {
        public readonly int TierId;

        public ChefPantryPassBenefitTooltipModel(string id, DateTime endTime, DateTime targetTime, int durationMs, int tierId)
            : base(id, endTime, targetTime, durationMs)
        {
            TierId = tierId;
        }
    }
}
