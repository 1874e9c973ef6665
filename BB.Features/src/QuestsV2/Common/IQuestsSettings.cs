/*
 * Exposes whether the quests feature is enabled.
 */
namespace BB.Features.QuestsV2.Common
{
    internal interface IQuestsSettings
    {
        bool FeatureEnabled { get; }
    }
}
