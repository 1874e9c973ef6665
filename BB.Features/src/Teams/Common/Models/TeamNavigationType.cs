namespace BB.Features.Teams.Common.Models
{
	/// <summary>
	/// Screen to open next; None means no further navigation.
	/// </summary>
	public enum TeamNavigationType
	{
		/// <summary>
		/// Zero is the default, so an unset value means no navigation.
		/// </summary>
		None = 0,
		FindPopup,
		JoinPopup,
		MainPopup,
		ManagementPopup,
		InfoPopup,
		TeamRequestCenter,
		InviteToTeamPopup,
		InvitationsTeamRequestCenter,
		Stay = None,
		// The name of JoinPopup that BB.App's map teams badge opens a new team with.
		JoinTeam = JoinPopup
	}
}
