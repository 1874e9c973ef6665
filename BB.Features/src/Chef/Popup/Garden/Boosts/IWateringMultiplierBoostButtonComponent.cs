namespace BB.Features.Chef.Popup.Garden.Boosts
{
    /// <summary>
    /// The garden's watering multiplier boost button.
    /// </summary>
    internal interface IWateringMultiplierBoostButtonComponent : IChefGardenBoostButtonComponent
    {
    }
}
