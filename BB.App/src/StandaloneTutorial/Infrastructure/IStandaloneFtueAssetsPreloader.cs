/*
 * Preloads standalone FTUE assets; the bool reports whether loading succeeded.
 */
using System.Threading.Tasks;

namespace BB.App.StandaloneTutorial.Infrastructure
{
    public interface IStandaloneFtueAssetsPreloader
    {
        Task<bool> LoadAsync();
    }
}
