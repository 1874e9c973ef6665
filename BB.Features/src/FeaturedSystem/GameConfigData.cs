/*
 * Pairs a deserialized game config with the feature that delivered it; GameConfigEntityList keeps
 * one of these per feature unique id.
 */
namespace BB.Features.FeaturedSystem
{
    using BB.Features.FeaturedSystem.Dto;
    using BB.Features.FeaturedSystem.Features.Model;

    public class GameConfigData<T> where T : GameConfigBase
    {
        public readonly T Data;
        public readonly FeatureModel Feature;

        public GameConfigData(T data, FeatureModel feature)
        {
            this.Data = data;
            this.Feature = feature;
        }
    }
}
