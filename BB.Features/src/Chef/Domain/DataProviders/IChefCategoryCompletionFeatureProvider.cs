/*
 * Supplies the category completion feature model through a single read-only property.
 */
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.Models.Rewards;

namespace BB.Features.Chef.Domain.DataProviders
{
    internal interface IChefCategoryCompletionFeatureProvider
    {
        FeatureModel CategoryCompletionFeature { get; }
    }
}
