/*
 * Ingredient subview for tips that takes its view model through WithViewModel and returns nothing.
 */
using BB.Assets;
using ContentSystem.Scenes;

namespace BB.Features.Chef.External.Tips.Common;

public interface IChefTipIngredientView : IContentView, IDisposableOwner
{
    void WithViewModel(ChefTipIngredientViewModel model);
}
