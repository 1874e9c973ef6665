/*
 * Supplies a date format string and a months array for member tooltip dates.
 */
namespace BB.Features.Teams.CommonModules.MemberTooltip.Converters
{
	public interface ITeamsMemberTooltipDateFormat
	{
		string DateFormat { get; }

		string[] Months { get; }
	}
}
