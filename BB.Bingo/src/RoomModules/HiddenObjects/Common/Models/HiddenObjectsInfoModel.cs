/*
 * Immutable snapshot of a hidden objects feature's info: id, skin, symbol balance, level
 * availability, optional expiry and pre-round widget type.
 */
using System;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.RoomModules.HiddenObjects.Common.Models
{
    internal class HiddenObjectsInfoModel
    {
        public readonly int Id;
        public readonly string SkinName;
        public readonly int SymbolBalance;
        public readonly bool IsLevelAvailable;
        public readonly DateTime? ExpirationTime;
        public readonly PreRoundWidgetType WidgetType;

        public HiddenObjectsInfoModel(int id, string skinName, int symbolBalance, bool isLevelAvailable, DateTime? expirationTime,
            PreRoundWidgetType widgetType)
        {
            Id = id;
            SkinName = skinName;
            SymbolBalance = symbolBalance;
            IsLevelAvailable = isLevelAvailable;
            ExpirationTime = expirationTime;
            WidgetType = widgetType;
        }

        /// <summary>
        /// Evaluated on each read. With no expiry it never expires, and reaching the exact expiry
        /// time already counts as expired.
        /// </summary>
        public bool IsExpired => ExpirationTime.HasValue && ExpirationTime <= Time.Now;
    }
}
