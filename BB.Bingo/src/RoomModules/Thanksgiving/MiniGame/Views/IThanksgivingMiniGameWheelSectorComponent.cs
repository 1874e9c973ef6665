/*
 * Wheel sector contract: set a value and an indicator view, and play fill, reset and win
 * animations; reset can also hide the indicator.
 */
using System.Threading.Tasks;
using BB.Assets;

namespace BB.Bingo.RoomModules.Thanksgiving.MiniGame.Views
{
    internal interface IThanksgivingMiniGameWheelSectorComponent
    {
        void SetValue(int value);
        void SetIndicator(IContentView sectorIndicator);
        Task ShowFillSectorAnimationAsync();
        Task ShowResetSectorAnimationAsync(bool hideSectorIndicator);
        Task ShowWinSectorAnimationAsync();
    }
}
