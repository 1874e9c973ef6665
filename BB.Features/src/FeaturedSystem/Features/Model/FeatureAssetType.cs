namespace BB.Features.FeaturedSystem.Features.Model
{
    public enum FeatureAssetType
    {
        /// <summary>
        /// Empty is pinned to 0, so a default or unset field reads as Empty. The other members
        /// follow as 1 to 4 by declaration order, so inserting a member renumbers them.
        /// </summary>
        Empty = 0,
        Other,
        Marketing,
        Remote,
        StoredFeature,
    }
}
