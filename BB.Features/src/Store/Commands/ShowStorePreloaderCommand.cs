/*
 * Triggers one feature model through the featured triggering system, creating a fresh system from
 * the factory on each call and passing back TriggerAsync's bool.
 */
using System;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.FeaturedSystem;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.FeaturedSystem.Triggering;

namespace BB.Features.Store.Commands
{
    public class ShowStorePreloaderCommand : IShowStorePreloaderCommand
    {
        private readonly Func<IFeaturedTriggeringSystem> _featuredSystemFactory;

        public ShowStorePreloaderCommand(Func<IFeaturedTriggeringSystem> featuredSystemFactory)
        {
            _featuredSystemFactory = featuredSystemFactory;
        }
        
        public Task <bool> ExecuteAsync(ControllerBase controller, FeatureModel featureModel)
        {
            // The single model is wrapped in a one-element array because TriggerAsync takes a
            // collection.
            return _featuredSystemFactory.Invoke().TriggerAsync(new []{featureModel}, controller);
        }
    }
}
