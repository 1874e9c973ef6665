/*
 * Tutorial states exposed by the tutorial data provider. Finished has value zero, so it is the
 * enum's default.
 */
namespace BB.Features.Chef.Popup.Garden.Models
{
    internal enum ChefGardenTutorialState
    {
        Finished,
        CollectIngredient,
        PlantAgain,
        None,
        Inactivated
    }
}
