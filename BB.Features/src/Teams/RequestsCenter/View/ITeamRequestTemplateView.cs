/*
 * A request row bound to a TeamRequestTemplateModel; its accept and decline events pass that
 * model, and it exposes a position for the team-full tooltip.
 */
using BB.Features.Teams.RequestsCenter.Models;
using BB.UI.ModelView;
using Monosyne;
using Monosyne.MVC;
using System;

namespace BB.Features.Teams.RequestsCenter.View
{
    public interface ITeamRequestTemplateView: IDataView<TeamRequestTemplateModel>, IScrollItem
    {
        event Action<TeamRequestTemplateModel> AcceptButtonClicked;
        event Action<TeamRequestTemplateModel> DeclineButtonClicked;

        Vector2D TeamIsFullTooltipPosition { get; }
    }
}
