/*
 * Holds the category completion feature from the latest cook response. Process replaces the stored
 * feature with whatever CreateSafe builds from the response's categoryCompletionFeature, so each
 * response overwrites the last. Before the first response, the property is null.
 */
using BB.Features.Chef.Infrastructure.Communication;
using BB.Features.Chef.Infrastructure.Communication.Dto;
using BB.Features.Common.Extension;
using BB.Features.FeaturedSystem.Features;
using BB.Features.FeaturedSystem.Features.Model;

namespace BB.Features.Chef.Domain.DataProviders;

internal class ChefCategoryCompletionDataManager : IChefCategoryCompletionFeatureProvider, IChefCookResponseProcessor
{
    private readonly IFeatureFactory _featureFactory;

    public ChefCategoryCompletionDataManager(IFeatureFactory featureFactory)
    {
        _featureFactory = featureFactory;
    }

    public FeatureModel CategoryCompletionFeature { get; private set; }

    public void Process(ChefCookResponseDto response)
    {
        CategoryCompletionFeature = _featureFactory.CreateSafe(response.categoryCompletionFeature);
    }
}
