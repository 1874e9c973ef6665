/*
 * Carries the quest model for the quest-complete controller together with its feature, passing
 * true for both base-class flags, whose meaning FeatureControllerParameters defines.
 */
using BB.Features.FeaturedSystem.Controller;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.Quests.Models;

namespace BB.Features.Quests.Controllers
{
    public class QuestCompleteControllerParameters : FeatureControllerParameters
    {
        public readonly QuestModel QuestModel;

        public QuestCompleteControllerParameters(FeatureModel feature, QuestModel questModel)
            : base(feature, true, true)
        {
            QuestModel = questModel;
        }
    }
}
