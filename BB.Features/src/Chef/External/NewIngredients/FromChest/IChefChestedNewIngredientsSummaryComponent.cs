/*
 * Summary component contract. It is initialized with a template path and a total count, then
 * updated with ingredient view models, shown and animated. It raises an event carrying the clicked
 * ingredient.
 */
using BB.Features.Chef.External.NewIngredients.Common;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BB.Features.Chef.External.NewIngredients.FromChest {
    internal interface IChefChestedNewIngredientsSummaryComponent {
        event Action<ChefPickedIngredientModel> IngredientClicked;

        void Update(IReadOnlyList<ChefIngredientCollectedViewModel> ingredients);

        Task ShowAsync();

        void Initialize(string ingredientsTemplatePath, int totalIngredientsCount);

        Task AnimateAsync();
    }
}
