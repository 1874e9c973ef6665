/*
 * Runs the indicator's win animation on a given view with the win value, the value after the win
 * and the indicator config, and can be cancelled.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomModules.BigWinJackpot.Indicator.Models;
using BB.Bingo.RoomModules.BigWinJackpot.Indicator.Views;

namespace BB.Bingo.RoomModules.BigWinJackpot.Indicator
{
    interface IBigWinJackpotIndicatorAnimator
    {
        Task RunWinAnimationAsync(IBigWinJackpotIndicatorView indicatorView, int winValue, int afterWinValue, BigWinJackpotIndicatorConfig config, CancellationToken token);
    }
}
