/*
 * Serializable slots static data. Newtonsoft reads the numeric string keys of the JSON object into
 * converted_slots' int keys.
 */
using System;
using System.Collections.Generic;

namespace BB.Features.Communication.StaticData.Dto
{
    [Serializable]
    public class SlotsDto
    {
        public MachineDto[] machines;
        public Dictionary<int, int> converted_slots;
    }
}
