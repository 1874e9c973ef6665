/*
 * Preloads a whole feature by collecting all component contexts from its rendering model and
 * handing them to the components preloader, returning that task directly without awaiting it.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.FeaturedSystem.Features.Model;
using Core;

namespace BB.Features.FeaturedSystem.Preloading
{
    internal class FeaturePreloader : IFeaturePreloader
    {
        private readonly IFeatureComponentsPreloader _featureComponentsPreloader;

        public FeaturePreloader(IFeatureComponentsPreloader featureComponentsPreloader)
        {
            _featureComponentsPreloader = featureComponentsPreloader;
        }

        public Task<IOperationResult> PreloadAsync(FeatureModel featureModel, CancellationToken token)
        {
            var componentModels = featureModel.RenderingModel.GetAllComponentContexts();
            return _featureComponentsPreloader.PreloadAsync(componentModels, token);
        }
    }
}
