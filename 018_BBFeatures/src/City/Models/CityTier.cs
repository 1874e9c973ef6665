namespace BB.Features.City.Models
{
    /// <summary>
    /// None comes first, so a default value means no tier.
    /// </summary>
    public enum CityTier
    {
        None,
        
        Bronze,
        
        Silver,

        Gold,
        
        GoldPlus,
    }
}
