/*
 * Tells piggy views that either the info model or the feature model changed. The private
 * constructor forces use of the factories: FromInfo fills only Info and FromFeature only Feature.
 * Handlers check IsInfoUpdated or IsFeatureUpdated, which are plain null checks, to learn which
 * part arrived.
 */
using BB.Controllers;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.Models.Piggy;

namespace BB.Features.Piggy.Common.Events
{
    public class UpdatePiggyViewsEvent : IEvent
    {
        public readonly PiggyInfoModel Info;
        public readonly FeatureModel Feature;

        private UpdatePiggyViewsEvent(PiggyInfoModel info = null, FeatureModel feature = null)
        {
            Info = info;
            Feature = feature;
        }

        public bool IsFeatureUpdated => Feature != null;
        public bool IsInfoUpdated => Info != null;

        public static UpdatePiggyViewsEvent FromInfo(PiggyInfoModel info) => new UpdatePiggyViewsEvent(info);
        public static UpdatePiggyViewsEvent FromFeature(FeatureModel feature) => new UpdatePiggyViewsEvent(feature: feature);
    }
}
