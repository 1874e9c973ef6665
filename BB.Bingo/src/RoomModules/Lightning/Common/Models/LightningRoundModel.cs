/*
 * Holds a round's modes and finds a mode's jackpots by its id.
 */
using System.Collections.Generic;
using System.Linq;

namespace BB.Bingo.RoomModules.Lightning.Common.Models
{
    internal class LightningRoundModel
    {
        public readonly IReadOnlyList<LightningModeModel> Modes;

        public LightningRoundModel(
            IReadOnlyList<LightningModeModel> modes)
        {
            Modes = modes;
        }

        /// <summary>
        /// First throws if no mode has modeId; when ids repeat, the earliest mode in the list wins.
        /// </summary>
        public IReadOnlyList<LightningJackpotModel> GetJackpotsByModeId(int modeId)
            => Modes.First(r => r.Id == modeId).Jackpots;
    }
}
