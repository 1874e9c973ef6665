/*
 * Dish subview for tips with two WithViewModel overloads, for regular and special dishes, each
 * returning IChefTipDishView so calls can be chained.
 */
using BB.Assets;
using ContentSystem.Scenes;

namespace BB.Features.Chef.External.Tips.Common;

public interface IChefTipDishView : IContentView, IDisposableOwner
{
    IChefTipDishView WithViewModel(ChefTipDishViewModel model);
    IChefTipDishView WithViewModel(ChefTipSpecialDishViewModel model);
}
