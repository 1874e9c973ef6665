using LORNEREX.Assets;
using LORNEREX.Controllers;
using Monosyne;

namespace LORNEREX.Bingo.RoomModules.WomenSoccer.MiniGame.Views
{
    /// <summary>
    /// Disconnection popup that shows how many kicks remain; it can be cancelled.
    /// </summary>
    internal interface IWomenSoccerMiniGameDisconnectionPopupView : IContentViewWithResult<Unit>, ICancallable
    {
        void SetKickLeft(int count);
    }
}
