/*
 * Runs one asynchronous dynamic config update that can be cancelled through the token.
 */
using System.Threading;
using System.Threading.Tasks;

namespace BB.App.DynamicConfig
{
    public interface IDynamicConfigUpdater
    {
        Task UpdateAsync(CancellationToken token);
    }
}
