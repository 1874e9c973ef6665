/*
 * Supplies four time format strings, one each for previous year, current year, current time and
 * yesterday.
 */
namespace BB.Features.Teams.Chat.Converters
{
    public interface ITeamChatTimeFormat
    {
        string PreviousYearTimeFormat { get; }

        string CurrentYearTimeFormat { get; }

        string CurrentTimeFormat { get; }

        string YesterdayTimeFormat { get; }
    }
}
