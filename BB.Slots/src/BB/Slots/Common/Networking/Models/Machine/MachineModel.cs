/*
 * Holds the full machine definition: apparati, backgrounds, symbols, bet setup, assets and
 * plugins. IsValid recomputes its result on each read through IsModelValid. That check demands
 * non-empty apparati, at least one initially active and each valid, along with symbol asset data,
 * info, symbols, symbol types, and either classic bet structures or V2 structures with intervals.
 * GetApparatus and TryGetPlugin look up an apparatus by id and a plugin by type.
 */
using System;
using System.Linq;
using BB.Slots.Common.Flow;
using BB.Utils;

namespace BB.Slots.Common.Networking.Models.Machine
{
    public class MachineModel
    {
        public ApparatusModel[] Apparati;
        public MachineInfoModel Info;
        public BackgroundModel[] Backgrounds;
        public SymbolModel[] Symbols;
        public SymbolTypeModel[] SymbolTypes;
        public BetIntervalModel[] BetIntervals;
        public BetStructureModel[] BetStructures;
        public BetStructureV2Model[] BetStructuresV2;
        public AssetsModel Assets;
        public IMachinePlugin[] Plugins;
        public SwappingSymbolModel[] SwappingSymbols;
        public SlotModule[] AvailableModules;
        public bool IsValid => IsModelValid();

        public ApparatusModel GetApparatus(int id)
        {
            // Returns null when no apparatus has the id; Array.Find throws if Apparati itself is
            // null.
            return Array.Find(Apparati, a => a.Info.ApparatusId == id);
        }

        public bool ContainsPlugin<TPlugin>() where TPlugin : class, IMachinePlugin => Plugins.Any(p => p is TPlugin);

        public bool TryGetPlugin<TPlugin>(out TPlugin plugin) where TPlugin : class, IMachinePlugin
        {
            // A null Plugins array gives false with a null plugin instead of failing.
            if (Plugins == null)
            {
                plugin = null;
                return false;
            }
            plugin = Plugins.GetFirstOfTypeOrDefault<TPlugin>();
            return plugin != null;
        }

        private bool IsModelValid()
        {
            var isApparatiValid = !Apparati.IsNullOrEmpty()
                                  && Apparati.Any(a => a.Info.IsInitiallyActive)
                                  && Apparati.All(a => a.IsValid);

            var isAssetsValid = Assets != null && Assets.Symbols != null && !Assets.Symbols.Data.IsNullOrEmpty();
            // Example: with BetStructures empty but both BetStructuresV2 and BetIntervals
            // non-empty, this still passes; V2 entries are not checked one by one.
            var betStructuresValid = (!BetStructures.IsNullOrEmpty() && BetStructures.All(s => !s.Tiers.IsNullOrEmpty()))
                                     || (!BetStructuresV2.IsNullOrEmpty() && !BetIntervals.IsNullOrEmpty());

            var isInfoValid = Info != null;
            var areSymbolsValid = !Symbols.IsNullOrEmpty();
            var areSymbolTypesValid = !SymbolTypes.IsNullOrEmpty();

            return isApparatiValid
                   && isAssetsValid
                   && isInfoValid
                   && areSymbolsValid
                   && areSymbolTypesValid
                   && betStructuresValid;
        }
    }
}
