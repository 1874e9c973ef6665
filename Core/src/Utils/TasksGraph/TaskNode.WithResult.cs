/*
 * Extends TaskNode for steps that produce a value. The same parent waiting, events and logging
 * wrap the factory, and the factory's value becomes the node's result.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;

namespace Core.Utils.TasksGraph
{
  public class TaskNode<TResult> : TaskNode
  {
    public TaskNode(Func<object[], Task<TResult>> result, TaskNodeData nodeData) : base(nodeData)
    {
      _taskFactory = result;
    }

    public override Task Task => ResultTask;

    private async Task<TResult> GetResult()
    {
      var arguments = await GetArguments();

      OnExecutionStarted();
      Log.Info("Starting task '" + NodeData.Name + "'...");
      var sw = Stopwatch.StartNew();
      var result = await _taskFactory(arguments);
      Log.Info($"Task '{NodeData.Name}' completed in '{sw.ElapsedMilliseconds}'ms.");
      OnExecutionFinished();
      
      return result;
    }

    public Task<TResult> ResultTask
    {
      get
      {
        CancellationToken.ThrowIfCancellationRequested();
        return _task ?? (_task = GetResult());
      }
    }

    /// <summary>
    /// Blocks until the node finishes and rethrows failures wrapped in AggregateException;
    /// GetArguments reads it only after awaiting the task, when it is already done.
    /// </summary>
    public override object Result => ResultTask.Result;
    private readonly Func<object[], Task<TResult>> _taskFactory;
    private Task<TResult> _task;
  }
}
