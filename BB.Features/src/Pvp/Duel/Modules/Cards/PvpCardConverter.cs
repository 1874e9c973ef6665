/*
 * Turns card DTOs from duel messages into card models. Each card gets its user id and a flag from
 * the data context saying whether it belongs to the current user. Its squares are converted one by
 * one into index, ball number and modifier. Updated cards go through the same square conversion
 * inside each update collection and also carry the value from GetTime.
 */
using BB.Features.Pvp.Core;
using BB.Features.Pvp.Duel.Communication.Dtos;
using BB.Features.Pvp.Duel.Communication.Models;
using BB.Ixtalor;
using BB.Utils;
using System;
using System.Collections.Generic;

namespace BB.Features.Pvp.Duel.Modules.Cards
{
    internal class PvpCardConverter : IPvpCardConverter
    {
        private readonly IPvpDataContext _context;

        /// <summary>
        /// Maps the modifier type strings sent in the DTOs to modifier values. Any non-empty type
        /// missing from this map makes ToSquareModifier throw.
        /// </summary>
        private readonly IDictionary<string, PvpSquareModifier> _modifiersMap =
            new Dictionary<string, PvpSquareModifier>
            {
                ["DAUBED"] = PvpSquareModifier.Daub,
                ["FREE_SPACE"] = PvpSquareModifier.FreeSpace,
                ["JACK"] = PvpSquareModifier.Jack,
                ["HAMMER"] = PvpSquareModifier.Hammer,
                ["MOLE"] = PvpSquareModifier.Mole,
            };

        public PvpCardConverter(IPvpDataContext context)
        {
            _context = context;
        }

        public PvpCardModel ToCardModel(PvpCardDto card)
        {
            return new PvpCardModel(card.userId, _context.Event.IsCurrentUser(card.userId), card.squares.SelectArray(ToSquareModel));
        }

        public PvpUpdatedCardModel ToUpdatedCardModel(PvpUpdatedCardDto card)
        {
            return new PvpUpdatedCardModel(card.userId, _context.Event.IsCurrentUser(card.userId), card.updates.SelectArray(ToUpdatedSquaresCollectionModel), card.GetTime());
        }

        private PvpUpdatedSquaresCollectionModel ToUpdatedSquaresCollectionModel(PvpUpdatedSquaresCollectionDto updatedSquaresCollection)
        {
            return new PvpUpdatedSquaresCollectionModel(updatedSquaresCollection.squares.SelectArray(ToSquareModel));
        }

        private PvpSquareModel ToSquareModel(PvpSquareDto square)
        {
            PvpSquareModifier modifier = ToSquareModifier(square);
            return new PvpSquareModel(square.index, square.ballNumber, new PvpSquareModifierModel(modifier));
        }

        private PvpSquareModifier ToSquareModifier(PvpSquareDto square)
        {
            PvpSquareModifier modifier;
            // A missing modifier object and an empty type both mean a plain square. For example, a
            // square whose modifier is null converts to PvpSquareModifier.None.
            if (square.modifier is null || square.modifier.type.IsNullOrEmpty())
            {
                modifier = PvpSquareModifier.None;
            }
            else if (!_modifiersMap.TryGetValue(square.modifier.type, out modifier))
            {
                // An unknown type throws instead of falling back to None. The parameter name
                // reported is "type".
                throw new ArgumentOutOfRangeException(nameof(square.modifier.type));
            }

            return modifier;
        }
    }
}
