/*
 * Two outcomes with implicit values: PickLater is 0, the default, and PickNow is 1.
 */
namespace BB.Features.Chef.External.PantryPass
{
    public enum CollectPantryPassResult
    {
        PickLater,
        PickNow
    }
}
