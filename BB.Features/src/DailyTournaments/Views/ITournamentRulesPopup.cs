using BB.Assets;
using BB.Controllers;
using ContentSystem.Scenes;
using Monosyne;

namespace BB.Features.DailyTournaments.Views
{
    /// <summary>
    /// Popup with the tournament rules, closed by its continue button.
    /// </summary>
    public interface ITournamentRulesPopup : IContentViewWithResult<Unit>, IDisposableOwner, ICancallable
    {
    }
}
