using System;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.Craft.Common.Models
{
    /// <summary>
    /// The craft event as the room's module data gives it: its game id, its theme (the skin the
    /// assets are loaded by) and, when it has one, its expiration.
    /// </summary>
    internal class CraftInfoModel
    {
        public readonly int Id;
        public readonly string ThemeName;
        public readonly DateTime? EndDateTime;

        public CraftInfoModel(int id, string themeName, DateTime? endDateTime)
        {
            Id = id;
            ThemeName = themeName;
            EndDateTime = endDateTime;
        }

        /// <summary>
        /// An event with no expiration never expires.
        /// </summary>
        public bool IsExpired => EndDateTime <= Time.Now;
    }
}
