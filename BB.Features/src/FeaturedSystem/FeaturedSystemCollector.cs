/*
 * Turns feature DTOs from a data enumerator into feature models, stores each in the featured
 * system repository, and reports the non-config models to listeners. Collect pulls the DTOs and
 * asks the factory for a model, then upserts it through CollectFeature. Game-config models go on
 * to the game config holder, and all others are gathered into a list. When that list has any
 * entries, FeaturesCollected is raised through the thread environment's MarshalAsync with the list
 * and the RPC method name.
 */
using System;
using XLog;
using BB.Features.Communication;
using BB.Features.FeaturedSystem.Dto;
using BB.Features.FeaturedSystem.Features;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Utils;
using Monosyne.Threading;

namespace BB.Features.FeaturedSystem
{
    internal class FeaturedSystemCollector :
        IFeaturedSystemCollector,
        IRequestDataCollectorWithDiagnostics<FeatureDto>
    {
        private static readonly Logger Log = FeaturedSystemFeature.GetLogger("FeaturedSystemCollector");

        private readonly IFeatureFactory _factory;
        private readonly IFeaturedSystemRepository _repository;
        private readonly IFeaturedSystemGameConfigs _gameConfigs;
        private readonly IThreadEnvironment _threadEnvironment;

        /// <summary>
        /// Starts with an empty delegate, so raising the event needs no null check even when there
        /// are no subscribers.
        /// </summary>
        public event Action<System.Collections.Generic.List<FeatureModel>, string> FeaturesCollected = delegate { };

        public FeaturedSystemCollector(IFeatureFactory factory, IFeaturedSystemRepository repository, IFeaturedSystemGameConfigs gameConfigs, IThreadEnvironment threadEnvironment)
        {
            _factory = factory;
            _repository = repository;
            _gameConfigs = gameConfigs;
            _threadEnvironment = threadEnvironment;
        }

        public void Collect(IDataEnumerator<FeatureDto> enumerator, string rpcMethod)
        {
            Log.Trace("Collect", null);
            var features = new System.Collections.Generic.List<FeatureModel>();

            foreach (var feature in enumerator.Enumerate())
            {
                FeatureModel model;

                try
                {
                    model = _factory.Create(feature);
                }
                catch (FeaturedSystemException e)
                {
                    // A DTO the factory rejects is logged and skipped, so one bad feature does not
                    // stop the rest. Other exception types are not caught here and end the whole
                    // collection.
                    Log.Warn($"Failed to collect feature[{feature.feature_id}]", e);
                    continue;
                }

                CollectFeature(model);

                // Game config models are stored in the repository too, but they go to the config
                // holder instead of being reported in the event.
                if (model.IsGameConfig)
                {
                    _gameConfigs.SetGameConfig(model);
                }
                else
                {
                    features.Add(model);
                }
            }

            if (features.Any())
            {
                OnFeaturesCollected(features, rpcMethod);
            }
        }

        private void CollectFeature(FeatureModel feature)
        {
            FeatureModel copy;
            // A Uid of zero uses the id-only lookup. With FeaturedSystemRepository, both branches
            // look up the same entry, keyed by Id and then Uid. Either way, the model then
            // replaces or adds the stored entry.
            var found = feature.Uid > 0 
                ? _repository.TryGet(feature.Id, feature.Uid, out copy)
                : _repository.TryGet(feature.Id, out copy);
            
            if (found)
            {
                Log.Info($"Feature exists. Updting... [{feature}]");
                _repository.Update(feature);
            }
            else
            {
                Log.Info($"Feature doesn't exist. Adding... [{feature}]");
                _repository.Add(feature);
            }
        }

        private void OnFeaturesCollected(System.Collections.Generic.List<FeatureModel> features, string rpcMethod)
        {
            // Subscribers are reached through MarshalAsync rather than called directly inside
            // Collect. They receive the same list instance that was built here.
            _threadEnvironment.MarshalAsync(() => FeaturesCollected(features, rpcMethod));
        }
    }
}
