/*
 * Immutable outcome of a quest validation: whether it passed, plus the failure reason, which is
 * empty on success.
 */
namespace BB.Features.Quests.Common
{
    public class QuestValidationResult
    {
        public readonly bool Result;
        public readonly string FailReason;

        public QuestValidationResult(bool result, string failReason)
        {
            Result = result;
            FailReason = failReason;
        }
    }
}
