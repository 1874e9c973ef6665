/*
 * Exposes the AppsFlyer id and an awaitable initialization.
 */
using System.Threading.Tasks;

namespace BB.Features.Analytics.AppsFlyer
{
    public interface IAppsFlyer
    {
        string AppsFlyerId { get; }

        Task InitializeAsync();
    }
}
