/*
 * Holds the picked golden pantry ingredients. Increase and decrease take an IngredientModel, while
 * the matching events carry a PickedIngredientModel. PickedIngredientsRemoved carries a sequence
 * of picks. Ingredients lists the picks and PickedAmount gives a count.
 */
namespace BB.Features.Chef.Popup.GoldenPantry.Infrastructure
{
    using System;
    using System.Collections.Generic;
    using BB.Features.Chef.Domain.Models;

    internal interface IChefGoldenPantryPickedIngredientsManager
    {
        event Action<PickedIngredientModel> PickedIngredientAmountIncreased;

        event Action<PickedIngredientModel> PickedIngredientAmountDecreased;

        event Action<IEnumerable<PickedIngredientModel>> PickedIngredientsRemoved;

        IReadOnlyList<PickedIngredientModel> Ingredients { get; }

        int PickedAmount { get; }

        void IncreaseIngredientAmount(IngredientModel ingredient);

        void DecreaseIngredientAmount(IngredientModel ingredient);

        void ClearIngredients();

        void RemoveSpecialIngredients();
    }
}
