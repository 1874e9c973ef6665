/*
 * Holds a version 2 personal progressive action result: level, rewards keyed by string,
 * winingJackpots ids, achievements, quests, reset values and labels keyed by int.
 */
using System.Collections.Generic;
using BB.Slots.Common.Networking.Dto.Machine;

namespace BB.Slots.Common.Networking.Dto.SpinResult
{
    public class PersonalProgressiveV2ActionDto
    {
        public int level;
        public Dictionary<string, int> reward;
        public int[] winingJackpots;
        public string[] achievement;
        public PersonalProgressiveQuestDto[] quest;
        public Dictionary<string, int[]> resetValues;
        public Dictionary<int, string[]> labels;
    }
}
