/*
 * Extends the pick game view with integer setters for the progressive total win and the
 * progressive multiplier.
 */
using BB.Slots.Features.PickGames.Common.Views;
using BB.Slots.Features.PickGames.ScatterGame.Shogun.Views;

namespace BB.Slots.Features.PickGames.ScatterGame.Progressive.Views
{
    internal interface IProgressiveScatterView : IPickGameView
    {
        void SetProgressiveTotalWin(int amount);
        void SetProgressiveMultiplier(int amount);
    }
}
