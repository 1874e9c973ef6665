/*
 * Declares the kitchen ingredients bar, which also serves as its tutorial view. It reports clicks
 * with the clicked ingredient model and shows or hides asynchronously. It fills, switches or
 * updates its ingredients from a ChefIngredientsKitchenTableModel, and can move left or right.
 */
using System;
using System.Threading.Tasks;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Main.IngredientsBar
{
    internal interface IChefIngredientsBarComponent : IChefIngredientsBarTutorialView
    {
        bool IsVisible { get; }

        event Action<ChefIngredientKitchenViewModel> IngredientClicked;
        
        Task ShowAsync();
        Task HideAsync();

        /// <summary>
        /// The AbstractNode[] result has the same type as the fromNodes argument of
        /// IChefFlyIngredientsAnimationComponent.PlayFlyAnimationAsync.
        /// </summary>
        AbstractNode[] GetIngredientsNodes();
        /// <summary>
        /// Returns the interface type, so the template path can be chained.
        /// </summary>
        IChefIngredientsBarComponent WithIngredientTemplate(string path);

        Task UpdateAndShowIngredientsAsync(ChefIngredientsKitchenTableModel ingredients);
        Task SwitchIngredientsAsync(ChefIngredientsKitchenTableModel ingredients);

        /// <summary>
        /// Unlike the other update calls, this one takes an array of ingredient view models rather
        /// than a table model.
        /// </summary>
        Task UpdateIngredientsWithCookAnimationAsync(
            ChefIngredientKitchenViewModel[] ingredients);

        void UpdateIngredients(ChefIngredientsKitchenTableModel ingredients);
        void Reset();

        Task MoveRightAsync();
        Task MoveLeftAsync();

        /// <summary>
        /// Takes an ingredient count for the special-dish layout. ResetIngredientsPositionType
        /// takes no arguments.
        /// </summary>
        void SetupForSpecialDish(int ingredientsCount);
        void ResetIngredientsPositionType();
    }
}
