/*
 * Loads a tutorial city's assets or the lobby tutorial within a view context. Each returns a
 * success flag and takes a cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;

namespace BB.Features.Ftue.Infrastructure {
    public interface IFtueLoader {
        Task<bool> LoadTutorialCityAssetsAsync(int cityId, IViewContext viewContext, CancellationToken token);
        Task<bool> LoadLobbyTutorialAsync(IViewContext viewContext, CancellationToken token);
    }
}
