/*
 * Player-side personal progressive V2 state: level, progress toward a goal, achievements, rewards,
 * reset values, labels, quests and covered symbols.
 */
using System.Collections.Generic;

namespace BB.Slots.Common.Networking.Models.Machine
{
    public class PersonalProgressiveV2InfoModel : IPersonalProgressiveV2Info
    {
        public int Level { get; set; }
        public int CurrentValue;
        public int Goal;
        public string[] Achievements { get; set; }
        public Dictionary<string, int> Rewards { get; set; }
        public Dictionary<string, int[]> ResetValues { get; set; }
        public Dictionary<int, string[]> Labels { get; set; }
        public PersonalProgressiveQuestModel[] Quests { get; set; }
        public CoveredSymbolModel[] CoveredSymbols;

        /// <summary>
        /// MemberwiseClone is shallow, so the clone shares the same arrays and dictionaries and
        /// changes to their contents show in both copies.
        /// </summary>
        public PersonalProgressiveV2InfoModel Clone() => (PersonalProgressiveV2InfoModel) MemberwiseClone();
    }
}
