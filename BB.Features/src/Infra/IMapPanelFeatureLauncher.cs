/*
 * Checks an event's launch conditions, giving options through an out parameter, and launches the
 * feature asynchronously with a context.
 */
using BB.Controllers;
using System.Threading.Tasks;

namespace BB.Features.Infra
{
    public interface IMapPanelFeatureLauncher
    {
        bool CheckConditions(IEvent e, out MapPanelFeatureLaunchOptions options);
        Task LaunchAsync(IEvent e, MapPanelFeatureLaunchContext context);
    }
}
