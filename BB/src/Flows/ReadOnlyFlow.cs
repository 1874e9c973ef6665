/*
 * Wraps a Flow and exposes only running it: RunAsync returns the task from the Flow's Run.
 */
using System.Threading.Tasks;
using Core.Utils;

namespace BB.Flows
{
    public class ReadOnlyFlow : IReadOnlyFlow
    {
        private readonly Flow _flow;

        public ReadOnlyFlow(Flow flow)
        {
            _flow = flow;
        }

        public Task RunAsync()
        {
            return _flow.Run();
        }
    }
}
