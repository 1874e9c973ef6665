/*
 * Tooltip view listing pantry passes. It is configured through chainable With calls, filled with
 * passes and a benefit model, and shown and hidden asynchronously, and it raises
 * PantryPassSelected with the chosen pass.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Chef.Domain.Models;
using ContentSystem.Scenes;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Chef.Popup.Pantry.PantryPasses
{
    internal interface IChefPantryPassesTooltipView : IContentView, IDisposableOwner, IDisposable
    {
        event Action<ChefPantryPassModel> PantryPassSelected;

        bool IsShown { get; }

        /// <summary>
        /// The interface return type lets set-up calls be chained.
        /// </summary>
        IChefPantryPassesTooltipView WithPantryPasses(string pantryPassPath, string pantryPassBenefitPath);

        void SetPantryPasses(
            IEnumerable<ChefPantryPassModel> pantryPasses,
            ChefPantryPassBenefitModel pantryPassBenefit
        );

        Task ShowAsync();

        Task HideAsync();

        /// <summary>
        /// Chainable like WithPantryPasses; it takes the buttons whose presses are not to hide the
        /// tooltip.
        /// </summary>
        IChefPantryPassesTooltipView WithButtonsToIgnoreTooltipHiding(AbstractButtonNode[] buttons);
    }
}
