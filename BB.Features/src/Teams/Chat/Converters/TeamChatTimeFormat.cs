/*
 * Immutable holder of the four format strings GetChatDateTime uses: previous year, current year,
 * today's time, and a yesterday composite format whose {0} receives the formatted time.
 */
namespace BB.Features.Teams.Chat.Converters
{
    public class TeamChatTimeFormat : ITeamChatTimeFormat
    {
        public  string PreviousYearTimeFormat { get; }

        public  string CurrentYearTimeFormat { get; }

        public  string CurrentTimeFormat { get; }

        public  string YesterdayTimeFormat { get; }

        public TeamChatTimeFormat(string previousYearTimeFormat, string currentYearTimeFormat, string currentTimeFormat, string yesterdayTimeFormat)
        {
            PreviousYearTimeFormat = previousYearTimeFormat;
            CurrentYearTimeFormat = currentYearTimeFormat;
            CurrentTimeFormat = currentTimeFormat;
            YesterdayTimeFormat = yesterdayTimeFormat;
        }
    }
}
