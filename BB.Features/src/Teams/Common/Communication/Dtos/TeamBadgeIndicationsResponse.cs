/*
 * Badge flags: rewarded in the current or previous cycle, invited to a team, and invitations
 * awaiting approval.
 */
namespace BB.Features.Teams.Common.Communication.Dtos {
    public class TeamBadgeIndicationsResponse : TeamsErrorResponse {
        public bool rewardedInCurrentCycle;
        public bool rewardedInPreviousCycle;
        public bool invitedToClan;
        public bool hasClanInvitationsToApprove;
    }
}
