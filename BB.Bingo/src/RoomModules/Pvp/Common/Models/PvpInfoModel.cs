/*
 * Describes a PvP event as an id, a theme name and the items placed on cards, which
 * PvpBuyCardIndicatorController returns as its available items.
 */
using System.Collections.Generic;
using BB.Bingo.Room.Modules.Common.Models;

namespace BB.Bingo.RoomModules.Pvp.Common.Models
{
    internal class PvpInfoModel
    {
        public readonly int Id;
        public readonly string ThemeName;
        public readonly IReadOnlyCollection<RoundItemsModel> ItemsOnCards;

        public PvpInfoModel(int id, string themeName, IReadOnlyCollection<RoundItemsModel> itemsOnCards)
        {
            Id = id;
            ThemeName = themeName;
            ItemsOnCards = itemsOnCards;
        }
    }
}
