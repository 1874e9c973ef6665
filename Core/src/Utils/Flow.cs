using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Core.Utils
{
  /// <summary>
  /// A sequence of steps run one after another by Run. The flow stops before the next step once
  /// its token is cancelled or a step throws FlowCanceledException; both end Run without an
  /// exception. Other exceptions of a step end the flow and reach the caller of Run.
  /// </summary>
  public class Flow : IFlow
  {
    private readonly CancellationToken _token;
    private readonly List<KeyValuePair<string, Func<Task>>> _steps = new List<KeyValuePair<string, Func<Task>>>();

    public Flow(CancellationToken token, string name = null)
    {
      _token = token;
      Name = name;
    }

    public string Name { get; }

    public Flow WithTask(Func<Task> task, string name = null)
    {
      _steps.Add(new KeyValuePair<string, Func<Task>>(name, task));
      return this;
    }

    /// <summary>The step is added only when whereCondition holds as the flow is built.</summary>
    public Flow WithTask(Func<Task> task, bool whereCondition, string name = null) => whereCondition ? WithTask(task, name) : this;

    /// <summary>The step is added only when whereCondition holds as the flow is built.</summary>
    public Flow WithVoid(Action action, bool whereCondition, string name = null) => whereCondition ? WithVoid(action, name) : this;

    public Flow WithVoid(Action action, string name = null)
    {
      return WithTask(() =>
      {
        action();
        return Task.CompletedTask;
      }, name);
    }

    /// <summary>
    /// Runs the inner flow as one step; it stops on its own token.
    /// </summary>
    public Flow WithFlow(Flow flow, string name = null)
    {
      return WithTask(flow.Run, name ?? flow.Name);
    }

    public async Task Run()
    {
      foreach (var step in _steps)
      {
        if (_token.IsCancellationRequested)
          return;
        try
        {
          await step.Value();
        }
        catch (FlowCanceledException)
        {
          return;
        }
      }
    }

    IFlow IFlow.WithTask(Func<Task> task, string name)
    {
      return WithTask(task, name);
    }

    IFlow IFlow.WithVoid(Action action, string name)
    {
      return WithVoid(action, name);
    }

    public override string ToString()
    {
      return "Flow " + Name;
    }
  }
}
