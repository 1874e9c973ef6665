/*
 * Works out which card squares change during the scripted tutorial duel, sets their modifier types
 * and returns them in groups. Tutorial steps pick squares through the ball-number lists in the
 * config. A user tap checks one square against the ball caller. The opponent's turn takes the
 * first square that can be daubed. Each result is an array of groups: when a hammer daub also
 * reveals moles, the mole group comes first and the triggering group second. The squares are
 * changed in place, so the card passed in holds the new types afterwards.
 */
using System.Linq;
using BB.Features.Pvp.Duel.Communication.Dtos;
using BB.Features.Pvp.Duel.Modules.BallPanel;
using BB.Features.Pvp.Duel.Modules.Tutorial.Models;
using BB.Utils;

namespace BB.Features.Pvp.Duel.Modules.Tutorial
{
    internal class PvpTutorialDaubApplier : IPvpTutorialDaubApplier
    {
        private readonly IPvpBallCaller _ballCaller;

        public PvpTutorialDaubApplier(IPvpBallCaller ballCaller)
        {
            _ballCaller = ballCaller;
        }

        /// <summary>
        /// Marks the configured squares as JACK. The hammer check runs before SetTypes, because
        /// after the overwrite no square still reads HAMMER. If a hammer was covered and at least
        /// one mole square exists, the result is { moles, jacks }. Otherwise it is { jacks }, which
        /// may be empty.
        /// </summary>
        public PvpSquareDto[][] ApplyJackInABox(PvpTutorialConfig config, PvpCardDto card)
        {
            var jackSquares = card.squares
                .Where(s => s.ballNumber.In(config.JackInABoxDaubedSquares))
                .ToArray();
            var hasHammer = jackSquares.Any(s => IsOfAnyType(s, "HAMMER"));

            SetTypes(jackSquares, "JACK");

            if (hasHammer)
            {
                var moleSquares = GetSquaresWithMoleModifier(config, card);
                if (moleSquares.Length > 0)
                {
                    return new[] { moleSquares, jackSquares };
                }
            }

            return new[] { jackSquares };
        }

        public PvpSquareDto[][] ApplyWackAMole(PvpTutorialConfig config, PvpCardDto card)
        {
            var squares = card.squares.Where(s => s.ballNumber.In(config.HammerDaubedSquares)).ToArray();

            SetTypes(squares, "HAMMER");

            return new[] { squares };
        }

        /// <summary>
        /// First throws if no square has this index. An invalid tap returns no groups and changes
        /// nothing. Tapping a HAMMER square marks it DAUBED and then turns the config's mole
        /// squares into MOLE.
        /// </summary>
        public PvpSquareDto[][] ApplyManualDaub(PvpTutorialConfig config, PvpCardDto card, int squareIndex)
        {
            var square = card.squares.First(s => s.index == squareIndex);
            if (!IsSquareValidForDaub(square))
            {
                return System.Array.Empty<PvpSquareDto[]>();
            }

            var squares = new[] { square };
            if (IsOfAnyType(square, "HAMMER"))
            {
                square.modifier.type = "DAUBED";
                var moleSquares = GetSquaresWithMoleModifier(config, card);
                if (moleSquares.Length > 0)
                {
                    return new[] { moleSquares, squares };
                }
            }

            square.modifier.type = "DAUBED";
            return new[] { squares };
        }

        /// <summary>
        /// Daubs at most one square per call, the first valid one in card order. It returns no
        /// groups when none qualifies.
        /// </summary>
        public PvpSquareDto[][] ApplyOpponentDaubs(PvpCardDto card)
        {
            var square = card.squares.FirstOrDefault(IsSquareValidForDaub);
            if (square == null)
            {
                return System.Array.Empty<PvpSquareDto[]>();
            }

            square.modifier.type = "DAUBED";
            return new[] { new[] { square } };
        }

        /// <summary>
        /// A MOLE square can always be daubed. An untyped square (empty type) or a HAMMER square
        /// needs its ball to have been pushed by the ball caller.
        /// </summary>
        private bool IsSquareValidForDaub(PvpSquareDto square)
        {
            return IsOfAnyType(square, "MOLE") ||
                   (_ballCaller.IsBallPushed(square.ballNumber) &&
                    IsOfAnyType(square, string.Empty, "HAMMER"));
        }

        private static PvpSquareDto[] GetSquaresWithMoleModifier(PvpTutorialConfig config, PvpCardDto card)
        {
            var squares = card.squares.Where(s => s.ballNumber.In(config.MoleDaubedSquares)).ToArray();

            SetTypes(squares, "MOLE");

            return squares;
        }

        private static void SetTypes(PvpSquareDto[] squares, string type)
        {
            squares.ForEach(s => s.modifier.type = type);
        }

        private static bool IsOfAnyType(PvpSquareDto square, params string[] types)
        {
            return square.modifier.type.In(types);
        }
    }
}
