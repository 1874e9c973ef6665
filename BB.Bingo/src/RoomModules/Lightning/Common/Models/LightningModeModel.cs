/*
 * Pairs a mode id with that mode's jackpots; LightningRoundModel.GetJackpotsByModeId finds modes
 * by this id.
 */
using System.Collections.Generic;

namespace BB.Bingo.RoomModules.Lightning.Common.Models
{
    internal class LightningModeModel
    {
        public readonly int Id;
        public readonly IReadOnlyList<LightningJackpotModel> Jackpots;
        
        public LightningModeModel(
            int id,
            IReadOnlyList<LightningJackpotModel> jackpots)
        {
            Id = id;
            Jackpots = jackpots;
        }
    }
}
