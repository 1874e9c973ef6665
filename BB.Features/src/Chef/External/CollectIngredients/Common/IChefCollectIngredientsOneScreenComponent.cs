/*
 * Extends the collect component with an initial display of chest ingredients, a switch to fast
 * mode, and a jagged array that sets the position distribution.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BB.Features.Chef.External.CollectIngredients.Common
{
    internal interface IChefCollectIngredientsOneScreenComponent : IChefCollectIngredientsComponent
    {
        Task ShowInitialAsync(IReadOnlyList<ChefIngredientCollectedViewModel> chestIngredients);
        void ToFastMode();
        void SetPositionsDistribution(int[][] distribution);
    }
}
