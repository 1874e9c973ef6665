/*
 * Wraps a single personal progressive V2 state: current value, level and goal, plus achievements,
 * rewards, reset values, labels, quests and covered symbols.
 */
using System.Collections.Generic;

namespace BB.Slots.Common.Networking.Dto.Machine
{
    public class PersonalProgressivesV2Dto
    {
        public PersonalProgressivesV2ItemDto personalProgressiveV2;
    }
    
    public class PersonalProgressivesV2ItemDto
    {
        public int currentValue;
        public int level;
        public int goal;
        public string[] achievements;
        /// <summary>
        /// String-keyed, while labels is keyed by int.
        /// </summary>
        public Dictionary<string, int> reward;
        public Dictionary<string, int[]> resetValues;
        public Dictionary<int, string[]> labels;
        public PersonalProgressiveQuestDto[] quests;
        public CoveredSymbolDto[] coveredSymbols;
    }
}
