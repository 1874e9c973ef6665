/*
 * Decides whether a video source id belongs to the chef feature, and builds instrumentation for it
 * through an injected delegate keyed by that id. An id qualifies when some category set uses it as
 * its set video feature. It also qualifies when the last secret category is completed and the id
 * equals the current category completion feature's id. The video type argument is ignored by every
 * method here.
 */
using System;
using System.Linq;
using BB.Features.Analytics.GameInstrumentation.Video;
using BB.Features.Chef.Domain.DataProviders;
using BB.Features.Chef.Domain.Sessions;

namespace BB.Features.Chef.Popup.Infrastructure.Instrumentation
{
    internal class ChefSetVideoPlayerInstrumentationFactory :
        IVideoPlayerAdditionalInstrumentationFactory,
        IVideoPlayerInstrumentationFactory
    {
        private readonly ChefSession _chefSession;
        private readonly IChefCategoryCompletionFeatureProvider _categoryCompletionFeatureProvider;
        private readonly Func<ulong, IVideoPlayerInstrumentation> _chefInstrumentationFactory;

        public ChefSetVideoPlayerInstrumentationFactory(ChefSession chefSession,
                                                        IChefCategoryCompletionFeatureProvider categoryCompletionFeatureProvider,
                                                        Func<ulong, IVideoPlayerInstrumentation> chefInstrumentationFactory)
        {
            _chefSession = chefSession;
            _categoryCompletionFeatureProvider = categoryCompletionFeatureProvider;
            _chefInstrumentationFactory = chefInstrumentationFactory;
        }

        public IVideoPlayerInstrumentation Create(VideoType _, ulong sourceId)
        {
            return _chefInstrumentationFactory(sourceId);
        }

        public IVideoPlayerInstrumentation CreateWithGroupId(VideoType videoType, ulong sourceId, string instrumentationGroupId)
        {
            // The group id goes to the created instrumentation's WithGroupId, and that call's
            // result is returned instead of the created object.
            return _chefInstrumentationFactory(sourceId).WithGroupId(instrumentationGroupId);
        }

        public bool CanCreate(VideoType _, ulong sourceId)
        {
            return _chefSession.Restaurant.CategorySets.Any(@set => @set.SetVideoFeatureId == sourceId) ||
                   IsLastSecretCategoryCompletionFeatureId(sourceId);
        }

        private bool IsLastSecretCategoryCompletionFeatureId(ulong sourceId)
        {
            if (_chefSession.Restaurant.LastSecretCategory.IsCompleted)
            {
                // A null completion feature yields a null id, which compares unequal to any ulong,
                // so the check returns false.
                return _categoryCompletionFeatureProvider.CategoryCompletionFeature?.Id == sourceId;
            }

            return false;
        }
    }
}
