/*
 * Top-level mini-game scene: a cancellable content view that returns Unit. Tier views are added to
 * it. RemoveTier takes no tier, only whether to dispose. Win popup views are added and removed one
 * by one.
 */
using BB.Assets;
using BB.Bingo.Common.MiniGame.Common;
using BB.Controllers;
using Monosyne;

namespace BB.Bingo.RoomModules.WomenSoccer.MiniGame.Views
{
    internal interface IWomenSoccerMiniGameSceneView
        : IBingoMiniGameView,
          IContentViewWithResult<Unit>,
          ICancallable
    {
        void AddTierView(IWomenSoccerMiniGameTierView tierView);
        void RemoveTier(bool dispose);
        void AddWinPopupView(IWomenSoccerWinPopupView popupView);
        void RemoveWinPopupView(IWomenSoccerWinPopupView popupView);
    }
}
