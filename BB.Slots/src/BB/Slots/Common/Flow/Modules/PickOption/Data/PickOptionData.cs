/*
 * Data types for the pick-option round. PickOptionData turns the server's option map into
 * per-option settings, pairing each entry, in enumeration order, with a fixed spin count and
 * multiplier. The other classes carry the settings, the launch parameters and a list of processor
 * data.
 */
using System.Collections.Generic;
using BB.Slots.Common.Flow.Modules.Common.Processors;
using BB.Slots.Common.Networking.Models;
using BB.Slots.Common.Networking.Models.SpinResult;

namespace BB.Slots.Common.Flow.Modules.PickOption.Data
{
    public class PickOptionData : IFlowProcessorData
    {
        private readonly int[] _spinsCount = {20, 10, 5};
        private readonly int[] _multipliers = {1, 2, 4};

        internal readonly IReadOnlyDictionary<int, PickOptionSettings> Options;

        public PickOptionData(IReadOnlyDictionary<int, int> options)
        {
            var settings = new Dictionary<int, PickOptionSettings>(options.Count);

            int i = 0;
            // Position i follows the dictionary's enumeration order, not the key. The first pair
            // gets 20 spins at 1x, the second 10 at 2x and the third 5 at 4x. A fourth pair
            // indexes past both arrays and throws IndexOutOfRangeException.
            foreach (var pair in options)
            {
                settings[pair.Key] = new PickOptionSettings(pair.Value, _spinsCount[i], _multipliers[i]);
                i++;
            }

            Options = settings;
        }
    }

    internal class PickOptionParams
    {
        public readonly PickOptionData Data;
        public readonly SlotModule ModuleId;

        public PickOptionParams(SlotModule moduleId, PickOptionData data)
        {
            ModuleId = moduleId;
            Data = data;
        }
    }

    internal class PickOptionResult
    {
        public readonly IReadOnlyList<IFlowProcessorData> Data;

        public PickOptionResult(IReadOnlyList<IFlowProcessorData> data)
        {
            Data = data;
        }
    }

    internal class PickOptionSettings
    {
        public readonly int Value;
        public readonly int SpinsCount;
        public readonly int Multiplier;

        public PickOptionSettings(int value, int spinsCount, int multiplier)
        {
            Value = value;
            SpinsCount = spinsCount;
            Multiplier = multiplier;
        }
    }
}
