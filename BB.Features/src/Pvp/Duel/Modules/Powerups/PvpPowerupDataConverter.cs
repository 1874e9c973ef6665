/*
 * Builds the local player's and the opponent's powerup models from a duel-start message.
 * ToPowerupsModel uses the data context to split the message's users into the current user and the
 * opponent. It converts the shared cooldown from milliseconds to a TimeSpan and passes it to a
 * builder for each side. Each side gets its powerups, whose server type strings are mapped through
 * a fixed table, and a powerup bar. The event bus and server time provider held here are passed
 * into the models it creates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.EventBus;
using BB.Features.Pvp.Duel.Communication.Dtos;
using BB.Features.Pvp.Duel.Modules.Powerups.Models;
using BB.Features.Utils.TimeServices.Server;
using BB.MonosyneExt;
using BB.Utils;
using BB.Features.Pvp.Duel.Events;
using BB.Features.Pvp.Core;


namespace BB.Features.Pvp.Duel.Modules.Powerups
{
    internal class PvpPowerupDataConverter : IPvpPowerupDataConverter
    {
        /// <summary>
        /// Server type strings map to local powerup types, and ToPowerupModel throws for any string
        /// missing from this table, so a new server type needs an entry here. The lookup is
        /// case-sensitive because the default Dictionary comparer is ordinal.
        /// </summary>
        private static readonly IDictionary<string, PvpPowerupType> Types = new Dictionary<string, PvpPowerupType>
        {
            ["WHACK_A_MOLE"]  = PvpPowerupType.WhackAMole,
            ["JACK_IN_A_BOX"] = PvpPowerupType.Daub,
            ["FOG"]           = PvpPowerupType.FogOfWar
        };

        private readonly IPvpDuelEventBus              _duelEventBus;
        private readonly IPvpDataContext _context;

        private readonly IServerTimeProvider _serverTimeProvider;

        public PvpPowerupDataConverter(
            IPvpDataContext context,
            IPvpDuelEventBus  duelEventBus, 
            IServerTimeProvider serverTimeProvider)
        {
            _context         = context;
            _duelEventBus    = duelEventBus;
            _serverTimeProvider = serverTimeProvider;
        }

        public PvpPowerupsModel ToPowerupsModel(PvpDuelStartDto duelStartDto)
        {
            // The current user is the first entry the event context recognises, and the opponent
            // is the first entry it does not, so any users beyond those two are ignored.
            var userDto = duelStartDto.users.FirstOrDefault(u => _context.Event.IsCurrentUser(u.userId));
            if (userDto == null)
            {
                throw new PvpFeatureException(113007,
                    "User model is not present in the PvpDuelStartDto", true);
            }

            var opponentDto = duelStartDto.users.FirstOrDefault(u => !_context.Event.IsCurrentUser(u.userId));
            if (opponentDto == null)
            {
                throw new PvpFeatureException(113007,
                    "Opponent model is not present in the PvpDuelStartDto", true);
            }

            // For example, a powerupCooldownMs of 3000 gives a three-second cooldown, and both
            // sides share it.
            var powerupCooldownDuration = TimeSpan.FromMilliseconds(duelStartDto.powerupCooldownMs);

            return new PvpPowerupsModel(
                ToUserPowerupModel(userDto, powerupCooldownDuration),
                ToOpponentPowerupModel(opponentDto, powerupCooldownDuration));
        }

        private PvpUserPowerupModel ToUserPowerupModel(PvpDuelUserDto user, TimeSpan powerupCooldownDuration)
        {
            return new PvpUserPowerupModel(
                user.powerUps.SelectArraySafe(ToPowerupModel),
                ToPowerupBarModel(user.powerupBar),
                powerupCooldownDuration, _serverTimeProvider);
        }

        private PvpOpponentPowerupModel ToOpponentPowerupModel(PvpDuelUserDto user, TimeSpan powerupCooldownDuration)
        {
            return new PvpOpponentPowerupModel(
                user.powerUps.SelectArraySafe(ToPowerupModel),
                ToPowerupBarModel(user.powerupBar),
                powerupCooldownDuration, _serverTimeProvider);
        }

        private PvpPowerupBarModel ToPowerupBarModel(PvpPowerupBarDto powerupBar)
        {
            return new PvpPowerupBarModel(powerupBar.maxValue, powerupBar.timeToFillOnePartMs, _duelEventBus, _serverTimeProvider);
        }

        private PvpPowerupModel ToPowerupModel(PvpDuelPowerupDto dto)
        {
            // Unknown types are not skipped, so one unsupported entry fails the whole conversion.
            if (!Types.TryGetValue(dto.type, out PvpPowerupType type))
            {
                throw new PvpFeatureException(113007, $"Unsupported powerup type {dto.type}", true);
            }

            // The model keeps both the mapped enum and the raw server string.
            return new PvpPowerupModel(type, dto.type, dto.price, _duelEventBus);
        }
    }
}
