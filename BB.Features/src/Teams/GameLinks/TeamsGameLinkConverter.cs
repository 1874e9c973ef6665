/*
 * Turns a teams game link string into a GameLinkAction whose data names the teams screen to open;
 * the navigator later reads that data. Each of the five link names maps to one fixed
 * TeamsLinkActionData, built fresh on every call.
 */
using System;
using BB.Features.FeaturedSystem.Actions.Model;
using BB.Features.FeaturedSystem.GameLinks;
using BB.Features.Teams.Common.Models;
using BB.Features.Teams.GameLinks.Models;

namespace BB.Features.Teams.GameLinks
{
    class TeamsGameLinkConverter : IGameLinkConverter
    {
        public GameLinkAction Convert(string destination, string gameLink)
        {
            TeamsLinkActionData data = null;
            // Matching is exact and case-sensitive; a link outside the five names leaves data
            // null, and that null is still passed to GameLinkAction.Create together with the link.
            switch (gameLink)
            {
                case "team_home_or_create":
                    data = GetNavigateToTeamData();
                    break;
                case "find_team":
                    data = GetNavigateToFindTeamData();
                    break;
                case "invite_friends":
                    data = GetNavigateToInvitesToTeamData();
                    break;
                case "team_invitations":
                    data = GetNavigateToInvitationsData();
                    break;
                case "team_requests":
                    data = GetNavigateToRequestsData();
                    break;
            }
            return GameLinkAction.Create(data, gameLink);
        }

        private static TeamsLinkActionData GetNavigateToTeamData()
        {
            // Of the five mappings, only the team home link asks for the featured system to be
            // triggered; the other four pass false.
            return new TeamsLinkActionData(TeamNavigationType.MainPopup, true);
        }

        private static TeamsLinkActionData GetNavigateToInvitationsData()
        {
            return new TeamsLinkActionData(TeamNavigationType.InvitationsTeamRequestCenter, false);
        }

        private static TeamsLinkActionData GetNavigateToRequestsData()
        {
            return new TeamsLinkActionData(TeamNavigationType.TeamRequestCenter, false);
        }

        private static TeamsLinkActionData GetNavigateToFindTeamData()
        {
            return new TeamsLinkActionData(TeamNavigationType.FindPopup, false);
        }

        private static TeamsLinkActionData GetNavigateToInvitesToTeamData()
        {
            return new TeamsLinkActionData(TeamNavigationType.InviteToTeamPopup, false);
        }
    }
}
