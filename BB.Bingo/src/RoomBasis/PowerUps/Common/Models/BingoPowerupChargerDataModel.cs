/*
 * Reads the power-up charger settings out of a round data model, falling back to fixed defaults
 * where the round omits them.
 */
using BB.Bingo.RoomBasis.BingoCards.Card.Common.Models;
using BB.Utils;
using JetBrains.Annotations;
using Telrania.BB.BingoClient.Ioc.Contract.Attributes;

namespace BB.Bingo.RoomBasis.PowerUps.Common.Models
{
    public class BingoPowerupChargerDataModel
    {
        private const int DefaultCooldownSeconds = 20;
        private const int DefaultDaubCount = 3;
        private const int DefaultDaubSuperChargerCount = 2;
        private const float DefaultSuperChargerCooldownMod = 0.5f;

        public readonly int CooldownSeconds;
        public readonly int DaubCount;
        public readonly int DaubSuperChargerCount;
        public readonly float SuperChargerCooldownMod;

        public BingoPowerupChargerDataModel(BingoRoundDataModel model)
        {
            // Only null falls back to a default: a sent cooldown of 0 stays 0, while null gives 20
            // seconds. The two daub counts fall back to 3 and 2 in the same way.
            CooldownSeconds = model.powerup_cooldown_secs ?? DefaultCooldownSeconds;
            DaubCount = model.daub_powerup_count ?? DefaultDaubCount;
            DaubSuperChargerCount = model.daub_powerup_count_supercharger ?? DefaultDaubSuperChargerCount;
            // The modifier falls back whenever it is not above zero, so 0 or -1 both become 0.5,
            // while 0.25 is kept.
            SuperChargerCooldownMod = 
                model.supercharger_cooldown_mod > 0f 
                    ? model.supercharger_cooldown_mod 
                    : DefaultSuperChargerCooldownMod;
        }

        /// <summary>
        /// Key/value text of the four settings, for logs.
        /// </summary>
        public override string ToString()
        {
            return new ClassDescriptionBuilder()
                .WithKeyValue(nameof(CooldownSeconds), CooldownSeconds)
                .WithKeyValue(nameof(DaubCount), DaubCount)
                .WithKeyValue(nameof(DaubSuperChargerCount), DaubSuperChargerCount)
                .WithKeyValue(nameof(SuperChargerCooldownMod), SuperChargerCooldownMod)
                .Build();
        }
    }
}
