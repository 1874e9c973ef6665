/*
 * Preloads the standalone FTUE assets asynchronously and reports the outcome as a Boolean.
 */
using System.Threading.Tasks;

namespace BB.App.StandaloneRound.Infrastructure
{
    public interface IStandaloneFtueAssetsPreloader
    {
        Task<bool> LoadAsync();
    }
}
