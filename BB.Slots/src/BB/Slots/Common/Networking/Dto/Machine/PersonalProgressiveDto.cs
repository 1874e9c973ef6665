/*
 * Carries personal progressive state, with an id, current value and goal per entry, plus an
 * int-to-int apparatus map.
 */
using System.Collections.Generic;
using BB.Slots.Common.Networking.Converters.Dto;
using Newtonsoft.Json;

namespace BB.Slots.Common.Networking.Dto.Machine
{
    public class PersonalProgressiveDto
    {
        public int id;
        public int currentValue;
        public int goal;
    }

    public class PersonalProgressivesDto
    {
        /// <summary>
        /// The apparatus dictionary is filled through ArrayToDictionaryConverter instead of default
        /// dictionary parsing.
        /// </summary>
        [JsonConverter(typeof(ArrayToDictionaryConverter))]
        public Dictionary<int, int> apparatus;
        
        public PersonalProgressiveDto[] personalProgressive;
    }
}
