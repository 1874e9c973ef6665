using BB.Features.Models.Rewards;

namespace BB.Features.FeaturedSystem.Features.Model
{
    public interface IFeatureContextModel
    {
        /// <summary>
        /// Id, Uid and UniqueId are three separate ulong values; do not assume they are
        /// interchangeable.
        /// </summary>
        ulong Id { get; }
        ulong Uid { get; }
        ulong UniqueId { get; }
        EventTrigger Trigger { get; }
        FeatureType Type { get; }
        FeatureSubType SubType { get; }
        RewardModel[] Rewards { get; }
        InstrumentationModel InstrumentationModel { get; }
    }
}
