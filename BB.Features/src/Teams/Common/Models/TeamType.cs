/*
 * Private is 0, so default(TeamType) is Private. PrivateTeamEventType defaults to Unsupported.
 */
namespace BB.Features.Teams.Common.Models
{
	public enum TeamType
	{
		Private,
		Public
	}

	public enum PrivateTeamEventType
	{
		Unsupported,
		Kicked,
		Approved,
	}
}
