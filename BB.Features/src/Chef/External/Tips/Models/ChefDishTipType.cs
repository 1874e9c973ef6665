/*
 * Four dish tip kinds; three of the names also appear in ChefIndicator, which is a separate enum
 * with its own values.
 */
namespace BB.Features.Chef.External.Tips.Models;

public enum ChefDishTipType
{
    NewReadyToBeCookedFirstTime,
    NewReadyToBeCooked,
    DishProgressedNotReady,
    NewReadyToBeCookedIdle
}
