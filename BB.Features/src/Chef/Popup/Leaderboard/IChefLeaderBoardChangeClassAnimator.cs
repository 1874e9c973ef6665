/*
 * Runs a class change animation on a canvas from a start point and yields a bool.
 */
using System.Threading;
using System.Threading.Tasks;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Leaderboard
{
    internal interface IChefLeaderBoardChangeClassAnimator
    {
        Task<bool> AnimateAsync(ContainerNode canvas, Vector2D startAnimationPosition, CancellationToken token);
    }
}
