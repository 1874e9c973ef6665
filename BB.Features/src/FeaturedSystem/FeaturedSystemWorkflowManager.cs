/*
 * Queues feature ids to be forced and triggers them one per call, in the order they were added.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.FeaturedSystem.Triggering;

namespace BB.Features.FeaturedSystem
{
    internal class FeaturedSystemWorkflowManager : IFeaturedSystemWorkflowManager
    {
        private readonly IFeaturedTriggeringSystem _featuredTriggeringSystem;
        private readonly Queue<ulong> _forcedFeatures = new Queue<ulong>();

        public FeaturedSystemWorkflowManager(IFeaturedTriggeringSystem featuredTriggeringSystem)
        {
            _featuredTriggeringSystem = featuredTriggeringSystem;
        }

        public void AddForcedFeatureId(ulong featureId) =>_forcedFeatures.Enqueue(featureId);

        /// <summary>
        /// Returns false without triggering when the queue is empty. Otherwise the id is dequeued
        /// before triggering, so it is not retried if the trigger reports false or fails.
        /// </summary>
        public Task<bool> TriggerForcedFeaturesAsync(ControllerBase controller)
        {
            if (_forcedFeatures.Count <= 0)
            {
                return Task.FromResult(false);
            }
            return _featuredTriggeringSystem.TriggerAsync(_forcedFeatures.Dequeue(), controller);
        }
    }
}
