/*
 * Preloader that accepts every component and finishes at once with a completed result without
 * doing any work, so any model routed to it counts as preloaded.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.FeaturedSystem.Preloading.Models;
using Core;

namespace BB.Features.FeaturedSystem.Preloading.Components
{
    public class EmptyComponentPreloader : IFeatureComponentPreloader
    {
        public bool HasPreloadingActionsFor(PreloadComponentModel preloadComponentModel)
        {
            return true;
        }

        public Task<IOperationResult> PreloadAsync(PreloadComponentModel preloadComponentModel, CancellationToken token)
        {
            return Task.FromResult<IOperationResult>(OperationResult.Completed);
        }
    }
}
