/*
 * Read-only snapshot of one jackpot: its type, value, promo value, state and list of increments,
 * where each increment carries a bundle id and its values. Nothing is derived or checked here, so
 * a null increments list is stored as given.
 */
using System.Collections.Generic;

namespace BB.Bingo.RoomModules.Lightning.Common.Models
{
    internal class LightningJackpotModel
    {
        public readonly LightningJackpotType Type;
        public readonly int Value;
        public readonly int PromoValue;
        public readonly LightningJackpotState State;
        public readonly IReadOnlyList<LightningJackpotIncrementModel> Increments;

        public LightningJackpotModel(
            LightningJackpotType type,
            int value,
            int promoValue,
            LightningJackpotState state,
            IReadOnlyList<LightningJackpotIncrementModel> increments)
        {
            Type = type;
            Value = value;
            PromoValue = promoValue;
            State = state;
            Increments = increments;
        }
    }
}
