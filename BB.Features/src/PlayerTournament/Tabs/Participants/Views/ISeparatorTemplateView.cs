using BB.Assets;
using BB.Features.PlayerTournament.Common.ViewBuilding;
using BB.Features.PlayerTournament.Tabs.Participants.Models;
using BB.UI.ModelView;

namespace BB.Features.PlayerTournament.Tabs.Participants.Views
{
    /// <summary>
    /// Separator row of a prize tier.
    /// </summary>
    internal interface ISeparatorTemplateView :
        IContentView,
        IDataView<SeparatorViewModel>,
        ITournamentSeparatorViewSetter
    {
    }
}
