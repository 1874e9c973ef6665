/*
 * Spins counter contract. Its events request the spins count, sector rewards, the spin button or
 * the stub button. It sets mode and count, hides the counter or count, plays a wheel fill
 * animation with a last-spin flag, and resets to default.
 */
using System;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.Thanksgiving.MiniGame.Views
{
    internal interface IThanksgivingMiniGameSpinsCounterComponent
    {
        event Action SetSpinsCountRequired;
        event Action ShowWheelSectorsRewardsRequired;
        event Action ShowSpinButtonRequired;
        event Action ShowStubButtonRequired;

        void HideSpinsCounter();
        void SetMode(int modeNumber);
        void SetSpinsCount(int count);
        void HideSpinsCount();
        Task ShowFillWheelAnimationAsync(bool isLastSpin);
        void SetDefault();
    }
}
