/*
 * Actions in the find-team template, numbered from Cancel at 0 to Info at 4.
 */
namespace BB.Features.Teams.Find.Models
{
	enum FindTeamTemplateActionType
	{
		Cancel,
		Ask,
		Leave,
		Join,
		Info,
	}
}
