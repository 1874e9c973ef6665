/*
 * Routes three kinds of trigger request into one feature processor call: a single feature id, a
 * set of triggering parameters, or an already built list of feature models. The id and parameter
 * forms resolve models through the fetcher and ask the processor to check them against the
 * repository. The ready-made list skips that check and may carry a view context. An id that
 * resolves to no feature completes with false without reaching the processor.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.FeaturedSystem.Processing;
using XLog;

namespace BB.Features.FeaturedSystem.Triggering
{
    using Features;

    public class FeaturedTriggeringSystem : IFeaturedTriggeringSystem
    {
        private readonly IFeaturesFetcher _featuresFetcher;
        private readonly IFeatureProcessor _featureProcessor;

        private static readonly Logger Log = FeaturedSystemFeature.GetLogger(nameof(FeaturedTriggeringSystem));
        
        public FeaturedTriggeringSystem(IFeaturesFetcher featuresFetcher, IFeatureProcessor featureProcessor)
        {
            _featuresFetcher = featuresFetcher;
            _featureProcessor = featureProcessor;
        }

        public Task<bool> TriggerAsync(ulong featureId, ControllerBase controller)
        {
            Log.Trace($"{nameof(TriggerAsync)}[{featureId}]");
            var feature = _featuresFetcher.Fetch(featureId);
            if (feature != null)
            {
                return TriggerInternalAsync(controller, new[] {feature});
            }

            return Task.FromResult(false);
        }

        public Task<bool> TriggerAsync(TriggeringParams parameters, ControllerBase controller)
        {
            Log.Trace($"{nameof(TriggerAsync)}[{parameters}]");
            // Unlike the id overload, nothing is checked here; the fetched sequence goes straight
            // to the processor.
            var features = _featuresFetcher.Fetch(parameters);
            return TriggerInternalAsync(controller, features);
        }
        
        public Task<bool> TriggerAsync(IEnumerable<FeatureModel> features, ControllerBase controller, IViewContext viewContext = null)
        {
            Log.Trace($"{nameof(TriggerAsync)}[{features}]");
            return TriggerInternalAsync(controller, features, false, viewContext);
        }

        /// <summary>
        /// The defaults turn the repository check on and leave the view context null, which the id
        /// and parameter overloads rely on by omitting both.
        /// </summary>
        private Task<bool> TriggerInternalAsync(ControllerBase controller, IEnumerable<FeatureModel> features, bool checkFeaturesInRepository = true, IViewContext viewContext = null)
        {
            return _featureProcessor.EnqueueFeaturesAndProcessAsync(controller, features, checkFeaturesInRepository, viewContext);
        }
    }
}
