/*
 * Observer that ignores every node it receives; Track does not even enumerate the sequence.
 */
using System.Collections.Generic;
using Core.Utils.TasksGraph;

namespace BB.Features.Infra
{
    public class StubTaskNodeExecutionObserver : ITaskNodeExecutionObserver
    {
        public void Track(IEnumerable<TaskNode> nodes)
        {
        }
    }
}
