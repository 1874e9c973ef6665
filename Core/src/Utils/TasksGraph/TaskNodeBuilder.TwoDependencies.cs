/*
 * Builder stage for steps that take two parent results, cast from objects[0] and objects[1] in the
 * order the DependsOn calls were made. The step either yields a value or just a task.
 */
using System;
using System.Threading.Tasks;

namespace Core.Utils.TasksGraph
{
  public struct TaskNodeBuilder<TDependence1, TDependence2>
  {
    public TaskNodeBuilder(TaskNodeData nodeData)
    {
      _nodeData = nodeData;
    }
    
    public void Result<TResult>(Func<TDependence1, TDependence2, Task<TResult>> resultTask)
    {
      // Defaulting the identity to the result type's full name lets later nodes find this one
      // through DependsOn<TResult>() without giving a name.
      if (_nodeData.Identity == null)
        _nodeData.Identity = typeof(TResult).FullName;
      var node = new TaskNode<TResult>(
        objects => resultTask((TDependence1) objects[0], (TDependence2) objects[1]), _nodeData);
      AddResult(node);
    }

    public void Result(Func<TDependence1, TDependence2, Task> task)
    {
      var node = new TaskNode(objects => task((TDependence1) objects[0], (TDependence2) objects[1]), _nodeData);
      AddResult(node);
    }
    
    void AddResult(TaskNode node)
    {
      _nodeData.GraphBuilder.Add(node);
    }
  
    private readonly TaskNodeData _nodeData;
  }
}
