/*
 * Animates scoring on the progress bar. A won value first flies from a start position, then the
 * bar rises from one point total to another, with a flag for tier completion.
 */
using Monosyne;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.WomenSoccer.MiniGame.Units
{
    internal interface IWomenSoccerProgressBarUnit
    {
        Task ShowTargetValueFlyAnimationAsync(Vector2D startFlyPosition, int wonPoints, CancellationToken token);
        Task ShowProgressIncreasingAnimationAsync(int fromPoints, int toPoints, bool isTierCompleted, CancellationToken token);
    }
}
