/*
 * Turns activity types, activity records, messages and time intervals into display colors and
 * localized report lines. The color table and the two ToLocalString switches map enum values to
 * SkiaSharp colors and translated labels. The ForReports overloads combine those labels with
 * ToReportDateTime, which converts stored UTC times into the caller's time zone.
 * FromReportDateTimeToUTC converts in the opposite direction, for times given in that zone.
 */
using lornerex.App;
using lornerex.App.Data;
using lornerex.App.Localization;
using lornerex.App.ReporterEngine;
using lornerex.App.UI;
using lornerex.NorvaBex.API.Interface;
using lornerex.NorvaBex.API.Localization;
using lornerex.NorvaBex.Core;
using SkiaSharp;
using System.Data.SqlTypes;
using System.IO.Compression;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using static System.Runtime.InteropServices.JavaScript.JSType;

namespace lornerex.NorvaBex.App.GUI2
{
    static class Localization_Extensions
    {
        /// <summary>
        /// The table is indexed directly by enum value, so entry order must match the numeric
        /// values of DriverActivityType, and of VehicleActivityType as well, since both share it. A
        /// value past the last entry throws IndexOutOfRangeException.
        /// </summary>
        public static SKColor[] Colors = new SKColor[]
        {
                SKColors.Gray,           // OutOfScopeUnknown,
                SKColors.White,          // OutOfScopeDefault, 
                new SKColor(247, 220, 164),          // OutOfScopeBreak,
                new SKColor(236, 188, 136),          // OutOfScopeRest,   
                SKColors.IndianRed,      // Unknown,
                SKColors.Silver,         // Rest,
                SKColors.Blue,           // Available,
                SKColors.Green,          // Working,
                SKColors.Lime,           // Drive,
                SKColors.Maroon,         // Unavailable, 
                SKColors.RosyBrown,      // Break,
                new SKColor(189, 167, 125),          // Custody,
                new SKColor(176, 139, 100),          // Personal,
                new SKColor(173, 90, 90),          // FerryTrain
        };
        public static SKColor LegendColor(this DriverActivityType dType) => Colors[(int)dType];
        public static SKColor LegendColor(this VehicleActivityType type) => Colors[(int)type];

        // === localization ===
        static readonly bbLoc locWorking = new("ActivityWorking", "Práce", bbLocalizationPriority.Default);
        static readonly bbLoc locAvailable = new("ActivityAvailable", "Pohotovost", bbLocalizationPriority.Default);
        static readonly bbLoc locDrive = new("ActivityDrive", "Jízda", bbLocalizationPriority.Default);
        static readonly bbLoc locRest = new("ActivityRest", "Odpočinek", bbLocalizationPriority.Default);
        static readonly bbLoc locUnavailable = new("ActivityUnavailable", "Nečinnost", bbLocalizationPriority.Default);
        static readonly bbLoc locOutOfScopeDefault = new("ActivityOutOfScopeDefault", "MIMO - nejasné", bbLocalizationPriority.Default);
        static readonly bbLoc locOutOfScopeRest = new("ActivityOutOfScopeRest", "MIMO - odpočinek", bbLocalizationPriority.Default);
        static readonly bbLoc locOutOfScopeWork = new("ActivityOutOfScopeWork", "MIMO - práce", bbLocalizationPriority.Default);
        static readonly bbLoc locOutOfScopeBreak = new("ActivityOutOfScopeBreak", "MIMO - přestávka", bbLocalizationPriority.Default);
        static readonly bbLoc locUnknown = new("ActivityUnknown", "Neznámý", bbLocalizationPriority.Default);
        static readonly bbLoc locBreak = new("ActivityBreak", "Přestávka", bbLocalizationPriority.Default);
        static readonly bbLoc locCustody = new("ActivityCustody", "Čekání", bbLocalizationPriority.Default);
        static readonly bbLoc locPersonal = new("ActivityPersonal", "Osobní", bbLocalizationPriority.Default);
        static readonly bbLoc locFerryTrane = new("ActivityFerryTrane", "Trajekt/vlak", bbLocalizationPriority.Default);

        /// <summary>
        /// These two labels are visible across the assembly, unlike the other labels.
        /// </summary>
        internal static readonly bbLoc locMANUAL = new("MANUAL", "RUČNĚ", bbLocalizationPriority.Default);
        internal static readonly bbLoc locCARD_OUT = new("CARD_OUT", "karta vysunuta", bbLocalizationPriority.Default);
        static readonly bbLoc locCARD_IN = new("CARD_IN", "karta zasunuta", bbLocalizationPriority.Default);
        static readonly bbLoc locSessionOpen = new("SessionOPEN", "karta je TAHÁK", bbLocalizationPriority.Default);
        static readonly bbLoc locVehicleCARD_OUT = new("VehicleCARD_OUT", "bez karty", bbLocalizationPriority.Default);

        public static string ToLocalString(this DriverActivityType type)
        {
            switch (type)
            {
                // The default branch also covers OutOfScopeDefault and any value without its own
                // case, such as OutOfScopeUnknown, so all of them read as the same unclear
                // out-of-scope label.
                default: return locOutOfScopeDefault.GetText();
                case DriverActivityType.OutOfScopeRest: return locOutOfScopeRest.GetText();
                case DriverActivityType.OutOfScopeWork: return locOutOfScopeWork.GetText();
                case DriverActivityType.OutOfScopeBreak: return locOutOfScopeBreak.GetText();
                case DriverActivityType.Unknown: return locUnknown.GetText();
                case DriverActivityType.Rest: return locRest.GetText();
                case DriverActivityType.Available: return locAvailable.GetText();
                case DriverActivityType.Working: return locWorking.GetText();
                case DriverActivityType.Drive: return locDrive.GetText();
                case DriverActivityType.Unavailable: return locUnavailable.GetText();
                case DriverActivityType.Break: return locBreak.GetText();
                case DriverActivityType.Custody: return locCustody.GetText();
                case DriverActivityType.Personal: return locPersonal.GetText();
                case DriverActivityType.FerryTrane: return locFerryTrane.GetText();
            }
        }

        public static string ToLocalString(this VehicleActivityType type)
        {
            switch (type)
            {
                // Only five vehicle types get their own label; every other value falls back to the
                // unclear out-of-scope label.
                default: return locOutOfScopeDefault.GetText();
                case VehicleActivityType.OutOfScopeRest: return locOutOfScopeRest.GetText();
                case VehicleActivityType.OutOfScopeWork: return locOutOfScopeWork.GetText();
                case VehicleActivityType.Drive: return locDrive.GetText();
                case VehicleActivityType.Unavailable: return locUnavailable.GetText();
            }
        }

        /// <summary>
        /// Builds one line for an activity running from item.Time up to timeBeginUTC, which serves
        /// as the end of the span. The line holds both ends converted to the given zone, the
        /// duration, the localized type, then optional flags. For example, item.Time 08:00 UTC and
        /// timeBeginUTC 09:30 UTC give a duration of 1 h 30 min, rendered by ToSmartString.
        /// </summary>
        public static string ForReports(this DriverActivityItem item, DateTime timeBeginUTC, TimeZoneInfo currentTimeZone)
        {
            DateTime ti = item.Time;
            var dt = timeBeginUTC - ti;

            var text = $"{ToReportDateTime(item.Time, currentTimeZone)} - {ToReportDateTime(timeBeginUTC, currentTimeZone)} - {dt.ToSmartString()} : {item.Activity.Type.ToLocalString()}";

            // Flags are appended in this fixed order, each after a space. Card out and card in
            // test the same field, so at most one of them appears.
            if (item.Activity.WorkMode == DriverActivityWorkMode.MANUAL) text += " " + locMANUAL.GetText();
            if (item.Activity.CardState == DriverActivityCardState.OUT) text += " " + locCARD_OUT.GetText();
            if (item.Activity.CardState == DriverActivityCardState.IN) text += " " + locCARD_IN.GetText();
            if (item.Activity.IsSessionOpen) text += " " + locSessionOpen.GetText();   

            return text;
        }
        /// <summary>
        /// Uses the same layout as the driver overload, but only the manual and card-out flags
        /// exist, and card-out uses the vehicle wording.
        /// </summary>
        public static string ForReports(this VehicleActivityItem item, DateTime timeBeginUTC, TimeZoneInfo currentTimeZone)
        {
            DateTime ti = item.Time;
            var dt = timeBeginUTC - ti;

            var text = $"{ToReportDateTime(item.Time, currentTimeZone)} - {ToReportDateTime(timeBeginUTC, currentTimeZone)} - {dt.ToSmartString()} : {item.Activity.Type.ToLocalString()}";

            if (item.Activity.WorkMode == VehicleActivityWorkMode.MANUAL) text += " " + locMANUAL.GetText();
            if (item.Activity.CardState == VehicleActivityCardState.OUT) text += " " + locVehicleCARD_OUT.GetText();

            return text;
        }

        /// <summary>
        /// Maps message severity to a highlight color; any other type is drawn white.
        /// </summary>
        public static SKColor Color(this Message message)
        {
            if (message.Type == MessageType.Information) return SKColors.Yellow;
            else if (message.Type == MessageType.Warning) return SKColors.SandyBrown;
            else if (message.Type == MessageType.Error) return SKColors.SkyBlue;
            return SKColors.White;
        }
        public static string ForReports(this Message message, TimeZoneInfo currentTimeZone)
        {
            var dt = message.TimeEnd - message.TimeBegin;
            return $"{ToReportDateTime(message.TimeBegin, currentTimeZone)} - {ToReportDateTime(message.TimeEnd, currentTimeZone)} - {dt.ToSmartString()} : {message.GetText()}";
        }
        /// <summary>
        /// Uses the same range-and-duration layout as the other overloads, without an activity
        /// label.
        /// </summary>
        public static string ForReports(this SmallTimeInterval interval, TimeZoneInfo currentTimeZone)
        {
            var dt = (DateTime)interval.TimeEnd - (DateTime)interval.TimeBegin;
            return $"{ToReportDateTime(interval.TimeBegin, currentTimeZone)} - {ToReportDateTime(interval.TimeEnd, currentTimeZone)} - {dt.ToSmartString()}";
        }

        /// <summary>
        /// Relabels the value as UTC without shifting its ticks, so whatever Kind it arrived with
        /// is read as UTC. It is then shifted into the target zone; e.g. 09:00 UTC with a zone at
        /// UTC+1 gives 10:00.
        /// </summary>
        public static DateTime ToReportDateTime(DateTime time, TimeZoneInfo currentTimeZone)
        {
            time = DateTime.SpecifyKind(time, DateTimeKind.Utc);
            return TimeZoneInfo.ConvertTimeFromUtc(time, currentTimeZone);
        }
        /// <summary>
        /// This is the inverse of ToReportDateTime. Marking the value Unspecified makes
        /// ConvertTimeToUtc read it as a time in currentTimeZone rather than reject a Kind that
        /// disagrees with the zone. So 10:00 in a UTC+1 zone gives 09:00 UTC. A time inside a
        /// daylight-saving gap of that zone throws ArgumentException.
        /// </summary>
        public static DateTime FromReportDateTimeToUTC(DateTime time, TimeZoneInfo currentTimeZone)
        {
            time = DateTime.SpecifyKind(time, DateTimeKind.Unspecified);
            return TimeZoneInfo.ConvertTimeToUtc(time, currentTimeZone);
        }
    }
}
