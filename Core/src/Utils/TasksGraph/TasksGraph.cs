using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Core.Utils.TasksGraph
{
  /// <summary>
  /// Runs a built set of nodes. Reading each node's Task starts it and, through it, its parents.
  /// </summary>
  public class TasksGraph
  {
    protected IReadOnlyList<TaskNode> Nodes { get; private set; }

    public TasksGraph(IReadOnlyList<TaskNode> nodes)
    {
      Nodes = nodes;
    }

    public virtual Task RunAllTasks()
    {
      // Faults if any node faults.
      return Task.WhenAll(Nodes.Select(n => n.Task).ToList());
    }

    /// <summary>
    /// Runs all nodes like RunAllTasks and hands back this graph; faults when any node faults.
    /// </summary>
    public async Task<TasksGraph> RunAsync()
    {
      await RunAllTasks();
      return this;
    }

    /// <summary>
    /// Runs all nodes like RunAllTasks; after Cancel it stops waiting for them and ends quietly,
    /// as it does when the nodes are cancelled. Other failures are thrown.
    /// </summary>
    public Task StartAsync()
    {
      return RunAllTasks().WithFastCancellationSafe(_cancellation.Token);
    }

    public void Cancel()
    {
      _cancellation.Cancel();
    }

    private readonly CancellationTokenSource _cancellation = new CancellationTokenSource();
    
    /// <summary>
    /// Gathers failures from all nodes. The catch covers Task getters that throw on cancellation.
    /// </summary>
    public AggregateException GetAggregateException()
    {
      var exceptions = new List<Exception>();
      foreach (var node in Nodes)
      {
        try
        {
          var task = node.Task;
          if(task.IsFaulted)
            exceptions.AddRange(task.Exception.InnerExceptions);
        }
        catch (Exception ex)
        {
          exceptions.Add(ex);
        }
      }

      return new AggregateException(exceptions);
    }
  }
}
