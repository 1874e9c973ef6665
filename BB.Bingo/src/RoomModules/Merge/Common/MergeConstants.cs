/*
 * Maps each merge modifier to the type index used by item, fly and preview views: levels one to
 * four map to 1 through 4, and the joker maps to 5.
 */
using System.Collections.Generic;
using BB.Bingo.Room.Common.Mods;

namespace BB.Bingo.RoomModules.Merge.Common
{
    internal static class MergeConstants
    {
        public static readonly Dictionary<BingoModifiers, int> MergeModifierMapping = new Dictionary<BingoModifiers, int>
        {
            {BingoModifiers.MergeFirstLevel, 1},
            {BingoModifiers.MergeSecondLevel, 2},
            {BingoModifiers.MergeThirdLevel, 3},
            {BingoModifiers.MergeFourthLevel, 4},
            {BingoModifiers.MergeJoker, 5}
        };
    }
}
