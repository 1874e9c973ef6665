/*
 * Extends the pick game round view with a chainable progressive level setter, an outro win set
 * from a reward model, and a congratulations display.
 */
using BB.Slots.Features.PickGames.Common.Models;
using BB.Slots.Features.PickGames.Common.Views;

namespace BB.Slots.Features.PickGames.MiniGame.CatchinLeprechauns.PickAPot.Views
{
    internal interface IPickAPotRoundView : IPickGameRoundView
    {
        IPickAPotRoundView WithProgressiveLevel(int level);
        void SetOutroWin(PickRewardModel reward);
        void ShowCongratulations();
    }
}
