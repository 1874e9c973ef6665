/*
 * Powerup tutorial coin view with awaitable move and fly steps. GetFlyDuration returns the flight
 * length as a float.
 */
using System.Threading.Tasks;
using BB.Assets;
using ContentSystem.Scenes;

namespace BB.Features.Ftue.PowerupStore {
    public interface IFtuePowerupsCoinView : IContentView, IDisposableOwner {
        Task MoveInAsync();
        Task MoveOutAsync();
        Task FlyAsync();
        float GetFlyDuration();
    }
}
