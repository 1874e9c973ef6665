/*
 * Reports FTUE asset preloading as finished and successful at once, without loading anything.
 */
namespace BB.App.StandaloneRound.Infrastructure;

public class StandaloneFtueAssetsPreloaderStub : IStandaloneFtueAssetsPreloader
{
    public Task<bool> LoadAsync()
    {
        return Task.FromResult(true);
    }
}
