using BB.Features.FeaturedSystem.Actions.Handler;

namespace BB.Features.Quests.Features
{
    /// <summary>
    /// Handles the quest complete popup's server call; the feature context stays open afterwards.
    /// </summary>
    public interface IQuestCompleteApiCallActionHandler : IComponentActionHandler
    {
    }
}
