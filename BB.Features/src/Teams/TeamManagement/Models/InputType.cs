/*
 * Team management input kinds: Name is 0 and Description is 1.
 */
namespace BB.Features.Teams.TeamManagement.Models
{
	enum InputType
	{
		Name,

		Description,
	}
}
