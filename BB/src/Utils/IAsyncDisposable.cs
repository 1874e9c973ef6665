/*
 * Asynchronous disposal returning a Task, not the ValueTask of System.IAsyncDisposable.
 */
using System.Threading.Tasks;

namespace BB.Utils
{
    public interface IAsyncDisposable
    {
        Task DisposeAsync();
    }
}
