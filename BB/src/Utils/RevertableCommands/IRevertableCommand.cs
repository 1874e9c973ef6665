/*
 * A command that runs and reverts asynchronously, each step cancellable by token.
 */
using System.Threading;
using System.Threading.Tasks;

namespace BB.Utils.RevertableCommands
{
    public interface IRevertableCommand
    {
        Task ExecuteAsync(CancellationToken cancellationToken);
        Task RevertAsync(CancellationToken cancellationToken);
    }
}
