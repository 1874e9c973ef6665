/*
 * Kinds of team button action, numbered from Cancel as 0 to Info as 4.
 */
namespace BB.Features.Teams.Common.Models
{
	internal enum TeamActionType
	{
		Cancel,
		Ask,
		Leave,
		Join,
		Info
	}
}
