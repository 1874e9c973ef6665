/*
 * Drives one unit through its whole lifecycle. It adds start, play and finish to a Flow in that
 * order, all with the same token, and returns the task from running it.
 */
using System.Threading;
using System.Threading.Tasks;
using Core.Utils;

namespace BB.Flows.Units
{
    public class LifecycleUnitInvokeCommand : ILifecycleUnitInvokeCommand
    {
        public Task ExecuteAsync(ILifecycleUnit unit, CancellationToken token)
        {
            return new Flow(token, $"{nameof(LifecycleUnitInvokeCommand)}:{nameof(ExecuteAsync)}")
                .WithTask(() => unit.StartAsync(token))
                .WithTask(() => unit.PlayAsync(token))
                .WithTask(() => unit.FinishAsync(token))
                .Run();
        }
    }
}
