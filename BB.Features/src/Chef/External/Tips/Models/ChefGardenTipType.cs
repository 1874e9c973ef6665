/*
 * Two garden tip kinds; ChefIndicator has same-named members fixed at 12 and 13.
 */
namespace BB.Features.Chef.External.Tips.Models;

public enum ChefGardenTipType
{
    ReadyToWaterGarden,
    ReadyToCollectIngredient
}
