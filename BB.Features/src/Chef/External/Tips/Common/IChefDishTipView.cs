/*
 * Dish tip view configured from a dish tip model, with dish and ingredient subviews supplied
 * through separate With methods.
 */
using BB.Features.Chef.External.Tips.Models;

namespace BB.Features.Chef.External.Tips.Common;

internal interface IChefDishTipView : IChefTipView
{
    void Configure(ChefDishExternalTipModel model);
    void WithDishView(IChefTipDishView dishView);
    void WithIngredientView(IChefTipIngredientView ingredientView);
}
