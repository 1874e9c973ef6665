/*
 * Cancellable disconnection popup that returns Unit as its result and is told how many kicks
 * remain.
 */
using BB.Assets;
using BB.Controllers;
using Monosyne;

namespace BB.Bingo.RoomModules.WomenSoccer.MiniGame.Views
{
    internal interface IWomenSoccerMiniGameDisconnectionPopupView : IContentViewWithResult<Unit>, ICancallable
    {
        void SetKickLeft(int count);
    }
}
