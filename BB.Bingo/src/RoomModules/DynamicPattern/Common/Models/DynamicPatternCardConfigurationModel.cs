/*
 * Holds one card's dynamic-pattern setup: its squares, whether diagonal movement is allowed, how
 * many finish squares are required and whether the collected-squares bar is shown. The constructor
 * stores the numeric card type as a binary string rather than as the number it receives.
 */
using System.Collections.Generic;
using BB.Utils;

namespace BB.Bingo.RoomModules.DynamicPattern.Common.Models
{
    internal class DynamicPatternCardConfigurationModel
    {
        public readonly IList<DynamicPatternSquareModel> Squares;
        public readonly bool DiagonalMovementEnabled;
        public readonly string CardType;
        public readonly int RequiredFinishSquaresCount;
        public readonly bool CollectedSquaresBarEnabled;

        public DynamicPatternCardConfigurationModel(IList<DynamicPatternSquareModel> squares, bool diagonalEnabled,
            int cardType, int finishSquaresRequired, bool collectedSquaresBarEnabled)
        {
            Squares = squares;
            DiagonalMovementEnabled = diagonalEnabled;
            RequiredFinishSquaresCount = finishSquaresRequired;
            CollectedSquaresBarEnabled = collectedSquaresBarEnabled;
            // The card type is kept only as its binary text, so any code comparing CardType must
            // compare against strings such as "01", not integers.
            CardType = ToTypeBinaryString(cardType);
        }

        /// <summary>
        /// Converts to base 2 and pads to at least two digits: 1 gives "1" then "01", 2 gives "10",
        /// and 5 gives "101", which is longer than two digits and is not cut.
        /// </summary>
        private static string ToTypeBinaryString(int type) => System.Convert.ToString(type, 2).PadLeft(2, '0');

        public override string ToString() =>
            new ClassDescriptionBuilder()
                .WithNewLine()
                .WithKeyValue("DiagonalMovementEnabled", DiagonalMovementEnabled)
                .WithKeyValue("CardType", CardType)
                .WithValues("Squares", Squares)
                .Build();
    }
}
