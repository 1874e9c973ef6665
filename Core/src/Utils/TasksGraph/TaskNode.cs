/*
 * One step of a dependency graph, whose work starts lazily the first time Task is read. A run
 * first awaits all simple parents, which only impose ordering. It then awaits all result parents
 * and collects their values into an argument array, which it passes to the step's factory or
 * action, raising the started and finished events and writing log lines around the work.
 * BuildDependencies swaps the identity strings held in TaskNodeData for the parent nodes
 * themselves, while the logger and cancellation token arrive through AddLogger and
 * AddCancellationToken.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using XLog;

namespace Core.Utils.TasksGraph
{
  public class TaskNode
  {
    public TaskNodeData NodeData { get; private set; }
    /// <summary>
    /// Both parent arrays are filled by BuildDependencies, and null means the node has no parents
    /// of that kind.
    /// </summary>
    public NodeDependency[] ResultParents { get; set; }
    public TaskNode[] SimpleParents { get; set; }
    
    private readonly Func<object[], Task> _taskFactory;
    private Task _task;
    
    public TaskNode(Func<object[], Task> taskFactory, TaskNodeData nodeData) : this(nodeData)
    {
      _taskFactory = taskFactory;
    }

    public TaskNode(Action<object[]> action, TaskNodeData nodeData) : this(nodeData)
    {
      _action = action;
    }
    
    protected TaskNode(
      TaskNodeData nodeData)
    {
      NodeData = nodeData;
    }

    public event Action ExecutionStarted;

    public event Action ExecutionFinished;
    
    public void AddCancellationToken(CancellationToken cancellationToken)
    {
      CancellationToken = cancellationToken;
    }
    
    public void AddLogger(XLog.Logger log)
    {
      Log = log;
    }

    /// <summary>
    /// The token is checked on every read, so after cancellation even a node that is already
    /// running throws OperationCanceledException here. Otherwise the task is created on the first
    /// read and cached, so a parent shared by several children runs once.
    /// </summary>
    public virtual Task Task
    {
      get
      {
        CancellationToken.ThrowIfCancellationRequested();
        return _task ?? (_task = GetTask());
      }
    }

    /// <summary>
    /// A plain node carries no value, so a child that depends on it for a result gets null in that
    /// slot.
    /// </summary>
    public virtual object Result => null;
    
    private readonly Action<object[]> _action;
    protected CancellationToken CancellationToken;
    /// <summary>
    /// AddLogger must be called before the task runs, because the start and finish lines are
    /// written through Log.
    /// </summary>
    protected Logger Log;
    
    protected void OnExecutionStarted()
    {
      ExecutionStarted?.Invoke();
    }
    
    protected void OnExecutionFinished()
    {
      ExecutionFinished?.Invoke();
    }

    /// <summary>
    /// Argument order follows ResultParents: with ResultParents [A, B], the array is [result of A,
    /// result of B], which the builders read as objects[0] and objects[1]. With no result parents,
    /// the array stays null.
    /// </summary>
    protected async Task<object[]> GetArguments()
    {
      object[] arguments = null;
      if (SimpleParents != null)
        await Task.WhenAll(
          SimpleParents.Select(async p =>
          {
            await p.Task;
            CancellationToken.ThrowIfCancellationRequested();
          }).ToArray());

      if (ResultParents != null)
        arguments = await Task.WhenAll(ResultParents.Select(async kvp =>
        {
          object result;
          // Without HandleResult, the parent's Result is read after its task finishes; with it,
          // HandleResult receives the parent's task and whatever it returns is used as the
          // argument.
          if (kvp.HandleResult == null)
          {
            await kvp.Node.Task;
            result = kvp.Node.Result;
          }
          else
            result = await kvp.HandleResult(kvp.Node.Task);
          // A token cancelled during the wait stops the node before its own work starts.
          CancellationToken.ThrowIfCancellationRequested();
          return result;
        }).ToArray());
      
      return arguments;
    }
    
    private async Task GetTask()
    {
      var arguments = await GetArguments();

      OnExecutionStarted();
      Log.Info("Starting task '" + NodeData.Name + "'...");
        
      var sw = Stopwatch.StartNew();
            
      // The public constructors set exactly one of _taskFactory and _action.
      if (_taskFactory != null)
        await _taskFactory(arguments);
      else
        _action(arguments);
            
      Log.Info($"Task '{NodeData.Name}' completed in '{sw.ElapsedMilliseconds}'ms.");

      OnExecutionFinished();
    }

    public void BuildDependencies(IReadOnlyDictionary<string, TaskNode> parentNodes)
    {
      ResultParents = FillDependencies(NodeData.ResultParents, parentNodes);
      SimpleParents = FillDependencies(NodeData.SimpleParents, parentNodes);
    }

    private static TaskNode[] FillDependencies(IList<string> dependencyIdentities, IReadOnlyDictionary<string, TaskNode> parents)
    {
      TaskNode[] nodes = null;
      if (dependencyIdentities != null)
      {
        nodes = new TaskNode[dependencyIdentities.Count];
        for (var i = 0; i < dependencyIdentities.Count; i++)
          nodes[i] = parents[dependencyIdentities[i]];
      }

      return nodes;
    }

    private static NodeDependency[] FillDependencies(IList<DependencyIdentity> dependencyIdentities, IReadOnlyDictionary<string, TaskNode> parents)
    {
      NodeDependency[] dependencies = null;
      if (dependencyIdentities != null)
      {
        dependencies = new NodeDependency[dependencyIdentities.Count];
        for (var i = 0; i < dependencyIdentities.Count; i++)
        {
          var dependencyIdentity = dependencyIdentities[i];
          dependencies[i] = new NodeDependency(parents[dependencyIdentity.Identity], dependencyIdentity.HandleResult);
        }
      }

      return dependencies;
    }
  }
}
