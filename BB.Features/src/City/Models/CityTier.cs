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

        // The older name of None that the collection cards tab reads.
        Unknown = None,
    }
}
