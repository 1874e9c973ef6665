/*
 * Stars view whose single PlayAsync call can be awaited to completion.
 */
using System.Threading.Tasks;
using BB.Assets;
using ContentSystem.Scenes;

namespace BB.Features.Ftue.PowerupStore {
    public interface IFtuePowerupsStarsView : IContentView, IDisposableOwner {
        Task PlayAsync();
    }
}
