/*
 * Read-only shape of V2 personal progressive info: the level, achievements, string-keyed rewards
 * and reset values, quests, and labels keyed by int.
 */
using System.Collections.Generic;

namespace BB.Slots.Common.Networking.Models
{
    public interface IPersonalProgressiveV2Info
    {
        int Level { get; }
        string[] Achievements { get; }
        Dictionary<string, int> Rewards { get; }
        Machine.PersonalProgressiveQuestModel[] Quests { get; }
        Dictionary<string, int[]> ResetValues { get; }
        Dictionary<int, string[]> Labels { get; }
    }
}
