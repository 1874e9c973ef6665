/*
 * Pairs a resolved parent TaskNode with the optional HandleResult carried over from its
 * DependencyIdentity.
 */
using System;
using System.Threading.Tasks;

namespace Core.Utils.TasksGraph
{
  public struct NodeDependency
  {
    public NodeDependency(TaskNode node, Func<Task, Task<object>> handleResult)
    {
      Node = node;
      HandleResult = handleResult;
    }
    
    public TaskNode Node { get; private set; }
    public Func<Task, Task<object>> HandleResult { get; private set; }
  }
}
