using BB.Assets;
using BB.Features.PlayerTournament.Common.ViewBuilding;
using BB.Features.PlayerTournament.Tabs.Participants.Models;
using BB.UI.ModelView;

namespace BB.Features.PlayerTournament.Tabs.Participants.Views
{
    /// <summary>
    /// Row of one participant: avatar, place, points and reward.
    /// </summary>
    internal interface IParticipantTemplateView :
        IContentView,
        IDataView<ParticipantViewModel>,
        ITournamentUserInfoViewSetter,
        ITournamentRewardViewSetter,
        ITournamentParticipantViewSetter
    {
    }
}
