/*
 * Holds the PickCrab game id, theme name and optional end time.
 */
using System;
using BB.Bingo.Room.Modules.Common.Models;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.PickCrab.Common.Models
{
    internal class PickCrabInfoModel
    {
        public readonly int Id;
        public readonly string ThemeName;

        public readonly DateTime? EndDateTime;

        public PickCrabInfoModel(int id, string themeName, 
            DateTime? endDateTime)
        {
            Id = id;
            ThemeName = themeName;
            EndDateTime = endDateTime;
        }

        /// <summary>
        /// With no EndDateTime the lifted comparison is false, so the model never counts as
        /// expired.
        /// </summary>
        public bool IsExpired => EndDateTime <= Time.Now;
    }
}
