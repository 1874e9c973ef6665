/*
 * Ingredient view used by the golden pantry tutorial. It exposes its component views and a tooltip
 * placeholder node, awaitable show and hide for tutorial mode, and RaiseClick.
 */
namespace BB.Features.Chef.Popup.GoldenPantry.Common
{
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Monosyne.Components;
    using Monosyne.Scene.V3;

    internal interface IGoldenPantryTutorialIngredientView
    {
        IReadOnlyList<GameComponent> Views { get; }

        AbstractNode TutorialTooltipPlaceholder { get; }

        Task ShowInTutorialAsync();

        Task HideInTutorialAsync();

        void RaiseClick();
    }
}
