/*
 * A command that runs an async action on a given lifecycle unit.
 */
using System.Threading;
using System.Threading.Tasks;

namespace BB.Flows.Units
{
    public interface ILifecycleUnitInvokeCommand
    {
        Task ExecuteAsync(ILifecycleUnit unit, CancellationToken token);
    }
}
