/*
 * Disposable pantry passes component. WithTooltip takes three asset paths and returns an
 * IChefPantryPassesComponent, so calls can be chained. SetPantryPasses supplies the passes
 * together with a benefit model, and selecting a pass raises PantryPassSelected. The button can be
 * shown or hidden, and the tooltip shown asynchronously.
 */
namespace BB.Features.Chef.Popup.Pantry.PantryPasses
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using BB.Features.Chef.Domain.Models;

    internal interface IChefPantryPassesComponent : IDisposable
    {
        event Action<ChefPantryPassModel> PantryPassSelected;

        IChefPantryPassesComponent WithTooltip(string tooltipPath, string pantryPassPath, string pantryPassBenefitPath);
        void SetPantryPasses(IEnumerable<ChefPantryPassModel> pantryPasses, ChefPantryPassBenefitModel pantryPassBenefit);
        Task ShowTooltipAsync();
        void ShowButton();
        void HideButton();
    }
}
