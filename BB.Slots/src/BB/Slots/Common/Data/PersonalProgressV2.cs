/*
 * Read-only snapshot of level-based personal progress: the level, the value reached toward the
 * goal, and the reward and quest arrays. The arrays are stored by reference, so later changes to
 * their elements show here.
 */
using BB.Slots.Common.Networking.Models.Machine;

namespace BB.Slots.Common.Data
{
    public class PersonalProgressV2
    {
        public readonly int Level;
        public readonly int CurrentValue;
        public readonly int Goal;
        public readonly ProgressReward[] Rewards;
        public readonly PersonalProgressiveQuestModel[] Quests;

        public PersonalProgressV2(int level, int currentValue, int goal, ProgressReward[] rewards,
            PersonalProgressiveQuestModel[] quests)
        {
            Level = level;
            CurrentValue = currentValue;
            Goal = goal;
            Rewards = rewards;
            Quests = quests;
        }
    }
}
