/*
 * Carries a personal progressive V2 update inside an action: level, named reward counts, quests,
 * winning jackpot ids, achievements, reset values and labels. It exposes them through
 * IPersonalProgressiveV2Info, the same interface the player-state info model implements.
 */
using System.Collections.Generic;

namespace BB.Slots.Common.Networking.Models.Machine
{
    public class PersonalProgressV2ActionModel : IPersonalProgressiveV2Info
    {
        public int Level { get; set; }

        public Dictionary<string, int> Rewards { get; set; }
        public PersonalProgressiveQuestModel[] Quests { get; set; }
        public int[] WinningJackpots { get; set; }
        public string[] Achievements { get; set; }
        public Dictionary<string, int[]> ResetValues { get; set; }
        public Dictionary<int, string[]> Labels { get; set; }
    }
}
