/*
 * Chested popup with tooltips that adds a Setup overload controlling whether the continue button
 * is enabled.
 */
using BB.Controllers;
using BB.Features.Chef.External.NewIngredients.Common;

namespace BB.Features.Chef.External.NewIngredients.FromChest {
    internal interface IChefChestedNewIngredientsWithTooltipsPopup : IChefChestedNewIngredientsPopup {
        void Setup(bool isContinueButtonEnabled);
    } 
}
