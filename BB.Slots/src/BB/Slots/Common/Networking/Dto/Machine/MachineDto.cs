/*
 * Aggregates a machine's full description: apparatus layouts, info, backgrounds, symbols, bet
 * intervals and structures, assets, plugins, swapping symbols and available modules.
 */
using System.Collections.Generic;
using BB.Slots.Common.Networking.Converters.Dto;
using BB.Slots.Common.Networking.Models;
using Newtonsoft.Json;

namespace BB.Slots.Common.Networking.Dto.Machine
{
    /// <summary>
    /// Full machine description; betIntervals is keyed by int.
    /// </summary>
    public class MachineDto
    {
        public ApparatusDto[] apparatus;
        public MachineInfoDto info;
        public BackgroundDto[] backgrounds;
        public SymbolDto[] symbols;
        public SymbolTypesDto[] symbolAssets;
        /// <summary>
        /// Keyed by int, so a missing key needs TryGetValue, since the Dictionary indexer throws.
        /// </summary>
        public Dictionary<int, BetIntervalDto> betIntervals;
        public BetStructuresDto[] betStructures;
        public BetStructureV2Dto[] betStructuresV2;
        public AssetsDto assets;
        public PluginDto[] plugins;
        public SwappingSymbolDto[] swappingSymbols;
        public ModuleDto[] availableModules;
    }

    /// <summary>
    /// Wraps one module id, read as a SlotModule value.
    /// </summary>
    public class ModuleDto
    {
        public SlotModule moduleId;
    }
}
