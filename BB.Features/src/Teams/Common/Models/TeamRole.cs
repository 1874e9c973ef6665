/*
 * Member role values. None is 0, so it is also the default.
 */
namespace BB.Features.Teams.Common.Models
{
	public enum TeamRole
	{
		None,
		Member,
		Admin,
		Requested,
	}
}
