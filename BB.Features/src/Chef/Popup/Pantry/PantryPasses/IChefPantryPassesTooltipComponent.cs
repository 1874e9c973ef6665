/*
 * Pantry-pass tooltip component that takes a benefit model through SetData and can show the
 * tooltip.
 */
using System;
using BB.Features.Chef.Domain.Models;

namespace BB.Features.Chef.Popup.Pantry.PantryPasses
{
    internal interface IChefPantryPassesTooltipComponent : IDisposable
    {
        void ShowTooltip();

        void SetData(ChefPantryPassBenefitModel model);
    }
}
