namespace BB.Features.Quests.Models
{
    /// <summary>
    /// Values are explicit and 0 means Undefined.
    /// </summary>
    public enum QuestType
    {
        Undefined = 0,
        Personal = 1,
        Repeatable = 2,
        Sweepstakes = 3,
        Community = 4,
        // The name BB.Bingo's Bff quest badge (RoundEvents BffQuestBadgeView) reads; BB.Features' QuestBadgeView shows Community so.
        Global = Community,
    }
}
