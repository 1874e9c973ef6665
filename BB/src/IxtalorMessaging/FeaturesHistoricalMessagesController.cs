/*
 * Keeps one live subscription for each feature listener whose feature is active. The subscriptions
 * start when the controller starts, each one is re-evaluated when its feature flag changes, and
 * all are disposed on stop. Subscriptions are keyed by FeatureId, so two listeners with the same
 * id make Dictionary.Add throw.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Controllers;
using BB.MonosyneExt;

namespace BB.IxtalorMessaging
{
    public class FeaturesHistoricalMessagesController : ControllerBase
    {
        private readonly IFeatureMessagesListener[] _messagesListeners;
        private readonly Dictionary<string, System.IDisposable> _activeSubscriptions = new Dictionary<string, System.IDisposable>();

        public FeaturesHistoricalMessagesController(IFeatureMessagesListener[] messagesListeners)
        {
            _messagesListeners = messagesListeners;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }

        protected override void OnStart()
        {
            foreach (var messagesListener in _messagesListeners)
            {
                if (messagesListener.IsFeatureActive)
                {
                    _activeSubscriptions.Add(messagesListener.FeatureId, messagesListener.Subscribe());
                }

                // The handler is attached for inactive features too, so a later flag change can
                // start their subscription.
                messagesListener.FeatureFlagChanged += OnFeatureStateChanged;
            }
        }

        protected override void OnStop()
        {
            foreach (var messagesListener in _messagesListeners)
            {
                messagesListener.FeatureFlagChanged -= OnFeatureStateChanged;
            }
            _activeSubscriptions.Values.DisposeAll();
            _activeSubscriptions.Clear();
        }

        protected override void OnDispose()
        {
        }

        /// <summary>
        /// First drops the feature's current subscription. It then subscribes again only if the
        /// first listener with this id reports the feature active, so a change to inactive just
        /// ends the subscription.
        /// </summary>
        private void OnFeatureStateChanged(string featureId)
        {
            if (_activeSubscriptions.TryGetValue(featureId, out var subscription))
            {
                subscription.Dispose();
                _activeSubscriptions.Remove(featureId);
            }

            var currentFeature = _messagesListeners.FirstOrDefault(x => x.FeatureId == featureId);

            if (currentFeature != null && currentFeature.IsFeatureActive)
            {
                _activeSubscriptions.Add(currentFeature.FeatureId, currentFeature.Subscribe());
            }
        }
    }
}
