/*
 * Preloader that loads nothing and reports success at once through an already completed task.
 */
using System.Threading.Tasks;

namespace BB.App.StandaloneTutorial.Infrastructure
{
    public class StandaloneFtueAssetsPreloaderStub : IStandaloneFtueAssetsPreloader
    {
        public Task<bool> LoadAsync()
        {
            return Task.FromResult(true);
        }
    }
}
