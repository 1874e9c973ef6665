/*
 * Holds daub-o-meter state: the mod model, the start data and per-round data, and flags marking
 * whether the tier or the progress was updated.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.DaubOMeter.Common.Models;

namespace BB.Bingo.RoomModules.DaubOMeter.Common
{
    interface IDaubOMeterInfoProvider : IModuleInfoProvider, ISkinInfoProvider
    {
        DaubOMeterModModel Model { get; }
        bool TierUpdated { get; set; }
        bool ProgressUpdated { get; set; }
        /// <summary>
        /// ProgressActive and StartData have no setter, unlike the update flags and RoundData.
        /// </summary>
        bool ProgressActive { get; }
        DaubOMeterDataModel RoundData { get; set; }
        DaubOMeterDataModel StartData { get; }
        void ResetRoundData(DaubOMeterDataModel model);
    }
}
