namespace BB.Features.Teams.Common.Models
{
	/// <summary>
	/// Badge indications that can be switched on or off independently.
	/// </summary>
	public enum TeamBadgeIndicationType
	{
		CurrentCycleRewards,
		PrevCycleRewards,
		ActiveInvitations,
		ActiveRequests,
		RequestToTeamApproved,
		FinishedJourney = PrevCycleRewards,
		JourneyInProgress = CurrentCycleRewards,
		// The name of ActiveInvitations that BB.App's map teams badge reads.
		MemberInvitation = ActiveInvitations,
	}
}
