/*
 * A team member row: bound to a TeamMemberModel, scrollable, disposable, and holding a container
 * for its tooltip.
 */
using BB.Features.Teams.Common.Models;
using BB.Features.Views.Components;
using BB.UI.ModelView;
using Monosyne.MVC;
using Monosyne.Scene.V3;
using System;

namespace BB.Features.Teams.TeamInfo.Views
{
    public interface ITeamMemberTemplateView : IDataView<TeamMemberModel>, IScrollItem, IDisposable, IScrollableListComponentElement
    {
        ContainerNode TooltipPlaceholder { get; }
    }
}
