using BB.Assets;
using BB.Features.Teams.TeamManagement.Models;
using BB.UI.ModelView;

namespace BB.Features.Teams.TeamManagement.Views
{
    /// <summary>
    /// One cell of the team logo table.
    /// </summary>
    internal interface ISelectTeamLogoTemplateView : IContentView, IDataView<SelectTeamLogoViewModel>
    {
    }
}
