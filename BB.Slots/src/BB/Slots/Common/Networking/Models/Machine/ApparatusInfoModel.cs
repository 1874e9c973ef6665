/*
 * Describes one apparatus: its id, the background, symbol and optional bet-structure groups it
 * uses, default asset size and spin timing, reel-swapping flags, and the ClientBehaviorModel that
 * tunes its reels.
 */
namespace BB.Slots.Common.Networking.Models.Machine
{
    public class ApparatusInfoModel
    {
        /// <summary>
        /// MachineModel.IsModelValid requires at least one apparatus with this set.
        /// </summary>
        public bool IsInitiallyActive;
        public int ApparatusId;
        public int BackgroundGroupId;
        public int SymbolGroupId;
        public int? BetStructureGroupId;
        public int DefaultModule;
        public int DefaultAssetWidth;
        public int DefaultAssetHeight;
        public int DefaultSpinDuration;
        public bool AreSwappingReelsEnabled;
        public bool AreSwappingReelsPersisted;
        public string Description;

        public ClientBehaviorModel ClientBehavior;
    }
}
