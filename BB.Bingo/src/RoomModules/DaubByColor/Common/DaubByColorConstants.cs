/*
 * Lists the modifiers this mode handles, and a modifier's position in this array becomes the index
 * in its asset file names.
 */
using BB.Bingo.Room.Common.Mods;

namespace BB.Bingo.RoomModules.DaubByColor.Common
{
    internal static class DaubByColorConstants
    {
        public static readonly BingoModifiers[] DaubByColorModifiers = { BingoModifiers.DaubByColor,
            BingoModifiers.DaubByColorRadius,BingoModifiers.DaubByColorCross,
            BingoModifiers.DaubByColorLineStrike,BingoModifiers.DaubByColorFree,
            BingoModifiers.DaubByColorColumnStrike
        };
    }
}
