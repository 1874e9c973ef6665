/*
 * Time-based quest state. A quest is active from its start time until it expires or completes. An
 * EndTime of zero or below never expires, and only personal quests count as completed.
 */
using BB.Features.Quests.Models;

namespace BB.Features.Quests.Common
{
    public static class QuestsExtensions
    {
        public static bool IsActive(this QuestModel @this)
        {
            return Time.UnixTimestamp >= @this.StartTime && !@this.IsExpired() && !@this.IsCompleted();
        }
        
        public static bool IsExpired(this QuestModel @this)
        {
            return @this.EndTime > 0L && Time.UnixTimestamp >= @this.EndTime;
        }

        public static bool IsCompleted(this QuestModel @this)
        {
            return @this.Type == QuestType.Personal && @this.Progress >= @this.ProgressGoal;
        }
    }
}
