/*
 * Converts the active-events reply into event models by switching on each event's type string.
 * Recognised strings produce one of four model subtypes, and unknown strings produce null. Two
 * helper switches map type strings to MetaChallengeType or SaveUpGameType. Every string they
 * accept is routed to them only from the matching case, so their throwing branches are not reached
 * through ToModel.
 */
using System;
using System.Collections.Generic;
using BB.Features.MetaChallenge.Common;
using BB.Features.SpecialEvents.Communication;
using BB.Features.Pvp.Common;
using BB.Features.SaveUpGame;
using BB.Utils;

namespace BB.Features.SpecialEvents.Infrastructure
{
    internal class SpecialEventsConverter : ISpecialEventsConverter
    {
        /// <summary>
        /// These are the wire values of the event type. C# string switches compare them exactly and
        /// case-sensitively, so "Pvp" would not match "pvp".
        /// </summary>
        private const string Elementary = "elementary";
        private const string PlayerTournament = "player_tournament";
        private const string Reveal = "reveal";
        private const string Blast = "blast";
        private const string Dice = "dice";
        private const string Coloring = "coloring";
        private const string HiddenObjects = "hidden_objects";
        private const string PickPack = "pick_pack";
        private const string Craft = "craft";
        private const string PickCrab = "pick_crab";
        private const string Pvp = "pvp";

        public IReadOnlyList<SpecialEventModelBase> ToModels(GetActiveSpecialEventsResponse dto)
        {
            // Each DTO goes through ToModel. An unrecognised type gives null from ToModel rather
            // than an exception.
            return dto.events.SelectArraySafe(ToModel);
        }

        private static SpecialEventModelBase ToModel(SpecialEventDto dto)
        {
            // A null type string matches no case and falls to the default.
            switch (dto.type)
            {
                case Elementary:
                    // The type is "elementary" here, so ToMetaChallengeType returns Elementary
                    // without throwing.
                    return new MetaChallengeEventModel(dto.id, ToMetaChallengeType(dto.type));
                case PlayerTournament:
                    // Only tournaments read parameters. If parameters is null, this line throws a
                    // NullReferenceException.
                    return new PlayerTournamentEventModel(dto.id, dto.parameters.stringId);
                case Reveal:
                case Blast:
                case Dice:
                case Coloring:
                case HiddenObjects:
                case PickPack:
                case Craft:
                case PickCrab:
                    // All eight grouped strings are mapped by ToSaveUpGameType; for example,
                    // "blast" becomes SaveUpGameType.Blast.
                    return new SaveUpGameEventModel(dto.id, ToSaveUpGameType(dto.type));
                case Pvp:
                    return new PvpEventModel(dto.id);
                default:
                    // Unknown event kinds become null instead of failing the whole list.
                    return null;
            }
        }

        private static MetaChallengeType ToMetaChallengeType(string type)
        {
            switch (type)
            {
                case Elementary:
                    return MetaChallengeType.Elementary;
                default:
                    // Throws for any string other than "elementary"; the exception message
                    // includes the offending type.
                    throw new InvalidOperationException("Not supported MetaChallengeType[" + type + "]");
            }
        }

        private static SaveUpGameType ToSaveUpGameType(string type)
        {
            switch (type)
            {
                // The wire name "reveal" maps to ScratchCards, while each other name matches its
                // enum member.
                case Reveal:
                    return SaveUpGameType.ScratchCards;
                case Blast:
                    return SaveUpGameType.Blast;
                case Dice:
                    return SaveUpGameType.Dice;
                case Coloring:
                    return SaveUpGameType.Coloring;
                case HiddenObjects:
                    return SaveUpGameType.HiddenObjects;
                case PickPack:
                    return SaveUpGameType.PickPack;
                case Craft:
                    return SaveUpGameType.Craft;
                case PickCrab:
                    return SaveUpGameType.PickCrab;
                default:
                    // Reached only by a string outside the eight save-up names.
                    throw new InvalidOperationException("Not supported SaveUpGameType[" + type + "]");
            }
        }
    }
}
