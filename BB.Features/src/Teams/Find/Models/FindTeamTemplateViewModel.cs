/*
 * Pairs a team model with a Clicked event that RaiseClick forwards to. The event starts with an
 * empty handler, so raising it with no subscribers does not throw a null reference.
 */
using System;
using BB.Features.Teams.Common.Models;
using BB.Features.Teams.Find.Views;

namespace BB.Features.Teams.Find.Models
{
    internal class FindTeamTemplateViewModel
    {
        public readonly TeamInfoModel Team;
        public event Action<IFindTeamTemplate, FindTeamTemplateActionType, TeamInfoModel> Clicked = (_, _, _) => {};

        public FindTeamTemplateViewModel(TeamInfoModel team)
        {
            Team = team;
        }

        public void RaiseClick(IFindTeamTemplate template, FindTeamTemplateActionType actionType, TeamInfoModel infoModel)
        {
            Clicked(template, actionType, infoModel);
        }
    }
}
