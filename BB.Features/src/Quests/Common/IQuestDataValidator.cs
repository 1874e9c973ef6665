/*
 * Validates a quest model and returns a QuestValidationResult.
 */
using BB.Features.Quests.Models;

namespace BB.Features.Quests.Common
{
    public interface IQuestDataValidator
    {
        QuestValidationResult Validate(QuestModel model);
    }
}
