/*
 * Fetches the features that match the given triggering params and processes them at once through a
 * feature processor created fresh on each call; OpenStoreCommand uses it with the open-tile and
 * close-tile store params.
 */
using System;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.FeaturedSystem;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.FeaturedSystem.Processing;
using BB.Features.FeaturedSystem.Triggering;

namespace BB.Features.Store.Commands
{
    internal class TriggerStoreFeatureCommand : ITriggerStoreFeatureCommand
    {
        private readonly IFeaturesFetcher _featuresFetcher;
        private readonly Func<IFeatureProcessor> _featureProcessorFunc;

        public TriggerStoreFeatureCommand(
            IFeaturesFetcher featuresFetcher,
            Func<IFeatureProcessor> featureProcessorFunc)
        {
            _featuresFetcher = featuresFetcher;
            _featureProcessorFunc = featureProcessorFunc;
        }

        public Task ExecuteAsync(ControllerBase controller, TriggeringParams storeTriggeringParams, IViewContext viewContext)
        {
            var features = _featuresFetcher.Fetch(storeTriggeringParams);

            // The fetched features go to the processor unfiltered, even when none match, and the
            // processor's task is returned without awaiting it.
            return _featureProcessorFunc.Invoke().ProcessFeaturesImmediatelyAsync(controller, features, viewContext, false);
        }
    }
}
