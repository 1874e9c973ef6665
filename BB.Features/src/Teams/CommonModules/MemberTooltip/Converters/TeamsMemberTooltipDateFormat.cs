/*
 * Holds a date format string and month names, set once in the constructor and exposed read-only.
 */
namespace BB.Features.Teams.CommonModules.MemberTooltip.Converters
{
	public class TeamsMemberTooltipDateFormat : ITeamsMemberTooltipDateFormat
	{
		public TeamsMemberTooltipDateFormat(string dateFormat, string[] months)
		{
			DateFormat = dateFormat;
			Months = months;
		}

		public string                      DateFormat { get; }
		public string[]                    Months     { get; }
	}
}
