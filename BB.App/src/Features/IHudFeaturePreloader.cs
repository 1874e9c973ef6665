/*
 * Checks synchronously whether an event can be preloaded, then preloads it asynchronously,
 * reporting success as a bool.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;

namespace BB.App.Features
{
    public interface IHudFeaturePreloader
    {
        bool CanPreload(IEvent e);
        Task<bool> PreloadAsync(IEvent e, CancellationToken token);
    }
}
