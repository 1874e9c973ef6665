/*
 * Tracks a sequence of task graph nodes.
 */
namespace BB.Features.Infra
{
    using System.Collections.Generic;
    using Core.Utils.TasksGraph;

    public interface ITaskNodeExecutionObserver
    {
        void Track(IEnumerable<TaskNode> nodes);
    }
}
