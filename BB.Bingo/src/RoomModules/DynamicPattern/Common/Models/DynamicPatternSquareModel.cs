/*
 * Describes one square on a card by its index, type and walls, and keeps the walls both as an
 * integer and as a padded binary string used when printing.
 */
using BB.Utils;
using System;

namespace BB.Bingo.RoomModules.DynamicPattern.Common.Models
{
    internal class DynamicPatternSquareModel
    {
        public readonly int Index;
        public readonly DynamicPatternSquareType Type;
        public readonly int Walls;
        public string WallsBinaryValue { get; }

        public DynamicPatternSquareModel(int index, DynamicPatternSquareType type, int walls = 0)
        {
            Index = index;
            Type = type;
            Walls = walls;
            // The walls value is written in base 2 and padded to four digits: 5 gives "101" then
            // "0101". Values above 15 produce more than four digits and are not cut.
            WallsBinaryValue = Convert.ToString(walls, 2).PadLeft(4, '0');
        }

        public override string ToString() =>
            new ClassDescriptionBuilder()
                .WithNewLine()
                .WithKeyValue("Index", Index)
                .WithKeyValue("SquareType", Type)
                .WithValues("WallsConfig", WallsBinaryValue)
                .Build();
    }
}
