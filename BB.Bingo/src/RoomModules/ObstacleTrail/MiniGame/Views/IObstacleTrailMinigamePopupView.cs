/*
 * A popup view that completes with a Unit result and can also be hidden asynchronously.
 */
using BB.Assets;
using Monosyne;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.ObstacleTrail.MiniGame.Views
{
    internal interface IObstacleTrailMinigamePopupView : IContentViewWithResult<Unit>
    {
        Task HideAsync();
    }
}
