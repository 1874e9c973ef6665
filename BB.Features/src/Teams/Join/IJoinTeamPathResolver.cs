/*
 * Returns the asset path of the join-team popup.
 */
namespace BB.Features.Teams.Join
{
	internal interface IJoinTeamPathResolver
	{
		string GetJoinTeamPopupPath();
	}
}
