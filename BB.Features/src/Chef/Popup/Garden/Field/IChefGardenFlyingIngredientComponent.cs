/*
 * Flies a single ingredient view asynchronously.
 */
using System.Threading.Tasks;
using BB.Assets;

namespace BB.Features.Chef.Popup.Garden.Field
{
    internal interface IChefGardenFlyingIngredientComponent
    {
        Task FlyAsync(IContentView ingredientView);
    }
}
