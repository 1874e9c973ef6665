/*
 * The base of the tournament popups. It has a frame pulse and a buy button slot that reports
 * whether it has been configured.
 */
using BB.Assets;
using BB.Controllers;
using ContentSystem.Scenes;
using Monosyne;

namespace BB.Features.DailyTournaments.Views
{
    public interface ITournamentPopup : IContentViewWithResult<Unit>, IDisposableOwner, ICancallable
    {
        IFramePulse FramePulse { get; }
        bool IsBuyButtonCofigured { get; }
        void SetBuyButtonView(IContentView buyButton);
    }
}
