using BB.Assets;
using BB.Features.PlayerTournament.Common.ViewBuilding;

namespace BB.Features.PlayerTournament.Views
{
    /// <summary>
    /// Popup telling the player they became a participant; the result says whether to show the
    /// leaderboard.
    /// </summary>
    internal interface IBecameParticipantTournamentPopup :
        IContentViewWithResult<BecameParticipantPopupResult>,
        ITournamentPopupViewSetter,
        ITournamentRewardViewSetter,
        ITournamentButtonsViewSetter,
        ITournamentLogoViewSetter,
        ITournamentParticleViewSetter,
        ITournamentSoundsViewSetter,
        ITournamentPopupCloseButtonViewSetter
    {
    }
}
