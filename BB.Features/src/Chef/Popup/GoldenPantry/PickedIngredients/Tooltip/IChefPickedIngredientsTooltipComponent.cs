/*
 * Disposable tooltip that lists picked ingredients. It takes an ingredient template path, adds
 * ingredients with a path, removes them, and refreshes the list with UpdateIngredients.
 */
namespace BB.Features.Chef.Popup.GoldenPantry.PickedIngredients.Tooltip
{
    using System;
    using Domain.Models;

    internal interface IChefPickedIngredientsTooltipComponent : IDisposable
    {
        void InitializeTemplate(string ingredientTemplatePath);
        void UpdateIngredients();
        void AddIngredient(PickedIngredientModel pickedIngredient, string path);
        void RemoveIngredient(PickedIngredientModel pickedIngredient);
    }
}
