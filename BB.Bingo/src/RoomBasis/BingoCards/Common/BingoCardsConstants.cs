using System;
using System.Collections.Generic;
using BB.Bingo.Room.Common.Mods;

namespace BB.Bingo.RoomBasis.BingoCards.Common
{
    /// <summary>
    /// Card constants the room modules' data converters share.
    /// </summary>
    internal static class BingoCardsConstants
    {
        /// <summary>
        /// Cell modifiers by the name the server sends them under: the modifier's own name, case
        /// ignored. An unknown name is not in the map.
        /// </summary>
        public static readonly IReadOnlyDictionary<string, BingoModifiers> BingoModifiersMap = CreateBingoModifiersMap();

        private static IReadOnlyDictionary<string, BingoModifiers> CreateBingoModifiersMap()
        {
            var map = new Dictionary<string, BingoModifiers>(StringComparer.OrdinalIgnoreCase);
            foreach (var name in Enum.GetNames(typeof(BingoModifiers)))
            {
                map.TryAdd(name, (BingoModifiers) Enum.Parse(typeof(BingoModifiers), name));
            }

            return map;
        }
    }
}
