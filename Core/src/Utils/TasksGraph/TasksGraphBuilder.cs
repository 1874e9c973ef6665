/*
 * Collects nodes, then Build resolves each node's parent identities against the nodes that have an
 * identity, and gives every node the token passed to WithStartCancellation.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Core.Utils.TasksGraph
{
  public class TasksGraphBuilder : IEnumerable
  {
    public TasksGraphBuilder()
    {
      _nodes = new List<TaskNode>();
    }
    
    public TaskNodeBuilder Node(string name)
    {
      return new TaskNodeBuilder(new TaskNodeData(this, name));
    }

    public TasksGraphBuilder Add(TaskNode node)
    {
      _nodes.Add(node);
      return this;
    }

    public TasksGraphBuilder WithStartCancellation(CancellationToken cancellationToken)
    {
      _cancellationToken = cancellationToken;
      
      return this;
    }
    
    /// <summary>
    /// Only nodes added so far receive the logger, so call this after every node has been added.
    /// </summary>
    public TasksGraphBuilder WithLogger(XLog.Logger logger)
    {
      foreach (var n in _nodes)
        n.AddLogger(logger);
      
      return this;
    }
    
    public List<TaskNode> Build()
    {
      // Nodes without an identity cannot be depended on, and ToDictionary throws ArgumentException
      // when two nodes share an identity.
      var dictionary = _nodes.Where(n => n.NodeData.Identity != null)
        .ToDictionary(n => n.NodeData.Identity, n => n);
      
      foreach (var n in _nodes)
      {
        n.BuildDependencies(dictionary);
        if (_cancellationToken.HasValue)
          n.AddCancellationToken(_cancellationToken.Value);
      }

      return _nodes;
    }

    /// <summary>
    /// IEnumerable is implemented only so collection initializer syntax can call Add; enumerating
    /// the builder throws.
    /// </summary>
    IEnumerator IEnumerable.GetEnumerator()
    {
      throw new System.NotSupportedException("It's builder not collection.");
    }
    
    private readonly List<TaskNode> _nodes;
    private CancellationToken? _cancellationToken;
  }
}
