/*
 * Builder stage after one result dependency, where the step receives that parent's result as its
 * single argument, cast from objects[0]. A further typed DependsOn moves to the two-argument
 * builder, while the untyped DependsOn only adds an ordering parent.
 */
using System;
using System.Threading.Tasks;

namespace Core.Utils.TasksGraph
{
  public struct TaskNodeBuilder<TDependence1>
  {
    public TaskNodeBuilder(TaskNodeData nodeData)
    {
      _nodeData = nodeData;
    }
    
    public TaskNodeBuilder<TDependence1, TDependence2> DependsOn<TDependence2>(string identity = null)
    {
      // Without an explicit identity, the parent is looked up by the dependency type's full name,
      // which is the identity a node producing that type gets by default.
      _nodeData.AddResultParent(identity ?? typeof(TDependence2).FullName);
      return new TaskNodeBuilder<TDependence1, TDependence2>(_nodeData);
    }
    
    public TaskNodeBuilder<TDependence1> DependsOn(string identity)
    {
      _nodeData.AddSimpleParent(identity);
      
      return this;
    }

    public void Result(Func<TDependence1, Task> task)
    {
      var node = new TaskNode(objects => task((TDependence1) objects[0]), _nodeData);
      AddResult(node);
    }

    public void Result(Action<TDependence1> action)
    {
      var node = new TaskNode(objects => action((TDependence1) objects[0]), _nodeData);
      AddResult(node);
    }
    
    void AddResult(TaskNode node)
    {
      _nodeData.GraphBuilder.Add(node);
    }
  
    private readonly TaskNodeData _nodeData;
  }
}
