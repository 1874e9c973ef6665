/*
 * Starting point of the fluent node description returned by TasksGraphBuilder.Node. Every builder
 * stage is a struct holding the same TaskNodeData, so the copies returned by Identity and
 * DependsOn all update one shared object. A Result call ends the chain by wrapping the delegate in
 * a node and adding it to the graph builder.
 */
using System;
using System.Threading.Tasks;

namespace Core.Utils.TasksGraph
{
  public struct TaskNodeBuilder
  {
    public TaskNodeBuilder(TaskNodeData nodeData)
    {
      _nodeData = nodeData;
    }
    
    public TaskNodeBuilder Identity(string identity)
    {
      _nodeData.Identity = identity;
      
      return this;
    }

    public TaskNodeBuilder<TDependence1> DependsOn<TDependence1>(string identity = null)
    {
      _nodeData.AddResultParent(identity ?? typeof(TDependence1).FullName);
      return new TaskNodeBuilder<TDependence1>(_nodeData);
    }

    public TaskNodeBuilder DependsOn(string identity)
    {
      _nodeData.AddSimpleParent(identity);
      
      return this;
    }

    public void Result<TResult>(Func<Task<TResult>> resultTask)
    {
      // For example, Result<int> with no Identity call gets the identity System.Int32.
      if (_nodeData.Identity == null)
        _nodeData.Identity = typeof(TResult).FullName;
      var node = new TaskNode<TResult>(_ => resultTask(), _nodeData);
      AddResult(node);
    }
    
    public void Result(Func<Task> task)
    {
      var node = new TaskNode(_ => task(), _nodeData);
      AddResult(node);
    }

    public void Result(Action action)
    {
      var node = new TaskNode(_ => action(), _nodeData);
      AddResult(node);
    }
    
    void AddResult(TaskNode node)
    {
      _nodeData.GraphBuilder.Add(node);
    }
    
    private readonly TaskNodeData _nodeData;
  }
}
