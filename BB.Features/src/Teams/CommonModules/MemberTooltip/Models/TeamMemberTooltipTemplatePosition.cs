/*
 * Tooltip placement values: Top is 0, Center 1 and Bottom 2. Top is the default.
 */
namespace BB.Features.Teams.CommonModules.MemberTooltip.Models
{
	public enum TeamMemberTooltipTemplatePosition
	{
		Top = 0,
		Center,
		Bottom,
	}
}
