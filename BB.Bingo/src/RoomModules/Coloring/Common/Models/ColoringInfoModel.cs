using System;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.Coloring.Common.Models
{
    /// <summary>
    /// The coloring event as the room's module data gives it: its id, its theme (the skin the
    /// assets are loaded by) and, for a limited-time event, its end.
    /// </summary>
    internal class ColoringInfoModel
    {
        public readonly int Id;
        public readonly string SkinName;
        public readonly DateTime? EndDateTime;

        public ColoringInfoModel(int id, string themeId, DateTime? endDateTime)
        {
            Id = id;
            SkinName = themeId;
            EndDateTime = endDateTime;
        }

        /// <summary>
        /// An event with no end date never expires.
        /// </summary>
        public bool IsExpired => EndDateTime <= Time.Now;
    }
}
