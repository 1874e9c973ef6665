/*
 * Formats a chat timestamp relative to today, using separate format strings for previous years,
 * earlier this year, yesterday and today. The millisecond overload converts to local time, and the
 * DateTime overload supplies DateTime.Today. Both end in ResolveChatDateTime, which takes today
 * explicitly so the result can be computed for a fixed day.
 */
using System;
using BB.MonosyneExt;

namespace BB.Features.Teams.Chat.Converters
{
    public static class TeamChatDateTimeExtensions
    {
        public static string GetChatDateTime(this long dateTimeTsMs, ITeamChatTimeFormat teamChatTimeFormat)
        {
            return GetChatDateTime(dateTimeTsMs.MillisecondsToDateTime().ToLocalTime(), teamChatTimeFormat);
        }

        public static string GetChatDateTime(this DateTime dateTime, ITeamChatTimeFormat teamChatTimeFormat)
        {
            return GetChatDateTime(dateTime, DateTime.Today, teamChatTimeFormat);
        }

        public static string GetChatDateTime(this DateTime dateTime, DateTime today, ITeamChatTimeFormat teamChatTimeFormat)
        {
            return ResolveChatDateTime(dateTime, today, teamChatTimeFormat);
        }

        private static string ResolveChatDateTime(DateTime dateTime, DateTime today, ITeamChatTimeFormat teamChatTimeFormat)
        {
            var yesterday = today.AddDays(-1);
            // Midnight at the start of today; times at or after it use CurrentTimeFormat.
            var previousDayStart = new DateTime(today.Year,today.Month,today.Day,0,0,0);
            var yesterdayDayStart = new DateTime(yesterday.Year,yesterday.Month,yesterday.Day,0,0,0);

            // The year check runs first, so on 1 January a message from 31 December gets the
            // previous-year format rather than the yesterday one.
            if (dateTime.Year < today.Year)
            {
                return dateTime.ToString(teamChatTimeFormat.PreviousYearTimeFormat);
            }

            if (dateTime < yesterdayDayStart)
            {
                return dateTime.ToString(teamChatTimeFormat.CurrentYearTimeFormat);
            }

            if (dateTime >= previousDayStart)
            {
                return dateTime.ToString(teamChatTimeFormat.CurrentTimeFormat);
            }

            // Example: with today 10 March, a message at 9 March 18:30 lands here, and the time
            // text formatted with CurrentTimeFormat fills {0} of the yesterday format.
            return string.Format(teamChatTimeFormat.YesterdayTimeFormat, dateTime.ToString(teamChatTimeFormat.CurrentTimeFormat));
        }
    }
}
