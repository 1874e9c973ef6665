/*
 * Formats a member's join time as a month name and a year, turning a millisecond timestamp into
 * local time before filling the format's placeholders.
 */
using System;
using BB.MonosyneExt;

namespace BB.Features.Teams.CommonModules.MemberTooltip.Converters
{
    public static class TeamMemberTooltipDateTimeExtensions
    {
        public static string GetTeamMemberTooltipDateTime(this long dateTimeTsMs, ITeamsMemberTooltipDateFormat dateFormat)
        {
            var convertedDateTime = dateTimeTsMs.MillisecondsToDateTime().ToLocalTime();
            return convertedDateTime.GetTeamMemberTooltipDateTime(dateFormat);
        }

        public static string GetTeamMemberTooltipDateTime(this DateTime dateTime, ITeamsMemberTooltipDateFormat dateFormat)
        {
            // DateTime.Month runs from 1 to 12, so Months needs twelve names in calendar order;
            // for example, March reads Months[2].
            var month = dateFormat.Months[dateTime.Month - 1];
            int year = dateTime.Year;
            
            return string.Format(dateFormat.DateFormat, month, year);
        }
    }
}
