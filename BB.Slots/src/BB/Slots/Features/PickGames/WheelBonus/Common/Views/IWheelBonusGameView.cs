/*
 * Extends the pick game view with integer setters for the total win amount and the multiplier.
 */
using BB.Slots.Features.PickGames.Common.Views;
using BB.Slots.Features.PickGames.ScatterGame.Shogun.Views;

namespace BB.Slots.Features.PickGames.WheelBonus.Common.Views
{
    internal interface IWheelBonusGameView : IPickGameView
    {
        void SetTotalWin(int amount);
        void SetMultiplier(int multiplier);
    }
}
