/*
 * Auto-watering boost button that adds an elite mode to the common button modes.
 */
namespace BB.Features.Chef.Popup.Garden.Boosts
{
    internal interface IAutoWateringBoostButtonComponent : IChefGardenBoostButtonComponent
    {
        void ToEliteMode();
    }
}
