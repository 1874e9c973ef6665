using BB.Features.FeatureSettings;

namespace BB.Features.City.Bonus
{
    /// <summary>
    /// Tells whether bonus rooms are shown on the map, as the player's account says.
    /// </summary>
    public interface IMapBonusCitiesFeatureSettings : IFeatureSettings
    {
    }
}
