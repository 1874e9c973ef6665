/*
 * Holds the context of a standalone feature. UniqueId is Uid when it is positive, else Id; for
 * example, Uid 0 and Id 42 give 42. Instrumentation always returns the shared empty model.
 */
using BB.Features.Assets.Models;
using BB.Features.Models.Rewards;

namespace BB.Features.FeaturedSystem.Features.Model
{
    public class StandaloneContextModel : IFeatureContextModel
    {
        public ulong Id { get; set; }
        public ulong Uid { get; set; }
        public ulong UniqueId => Uid > 0 ? Uid : Id;
        public EventTrigger Trigger { get; set; }
        public FeatureType Type { get; set; }
        public FeatureSubType SubType { get; set; }
        public RewardModel[] Rewards { get; set; }
        public InstrumentationModel InstrumentationModel => InstrumentationModel.Empty;
    }
}
