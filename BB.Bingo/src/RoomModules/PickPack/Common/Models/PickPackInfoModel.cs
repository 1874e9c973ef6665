using System;

namespace BB.Bingo.RoomModules.PickPack.Common.Models
{
    /// <summary>
    /// The pick-a-pack event as the room's module data gives it: its id, the points balance, the
    /// best pack the balance reaches, the theme and the end of the event.
    /// </summary>
    internal class PickPackInfoModel
    {
        public readonly int Id;
        public readonly int Points;
        public readonly DateTime EndDate;
        public readonly bool AddBffWidget;
        public readonly int MaxAvailablePackId;
        public readonly string ThemeName;

        public PickPackInfoModel(int id, int points, DateTime endDate, bool addBffBadge, int maxAvailablePackId,
            string themeName)
        {
            Id = id;
            Points = points;
            EndDate = endDate;
            AddBffWidget = addBffBadge;
            MaxAvailablePackId = maxAvailablePackId;
            ThemeName = themeName;
        }
    }
}
