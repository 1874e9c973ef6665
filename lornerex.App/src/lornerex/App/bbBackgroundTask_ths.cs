namespace lornerex.App;

using System;
using System.Threading.Tasks;

/// <summary>
/// A named job that runs Work on the thread pool. It logs under its own progress object (a child
/// of the given one, or of bbApp.Progress); Cancel sets that object's CancelRequest, which Work
/// polls through IsCanceled or Progress.CancelRequest. An exception from Work is logged as an error.
/// </summary>
public abstract class bbBackgroundTask_ths
{
    private readonly object lockObj = new();
    private Task? task;

    public string Name { get; }

    public bbAppProgress_ths Progress { get; }

    protected bbBackgroundTask_ths(string name, bbAppProgress_ths? progress = null)
    {
        Name = name;
        Progress = new bbAppProgress_ths(name, progress ?? bbApp.Progress);
    }

    protected abstract Task Work();

    public bool IsCanceled => Progress.CancelRequest;

    public bool IsRunning { get { lock (lockObj) return task != null && !task.IsCompleted; } }

    /// <summary>True once Work has ended (also when it was never started after a Cancel).</summary>
    public bool IsTerminated { get { lock (lockObj) return task == null ? IsCanceled : task.IsCompleted; } }

    /// <summary>Starts Work; a task already running is not started again.</summary>
    public void Run()
    {
        lock (lockObj)
        {
            if (task != null && !task.IsCompleted) return;
            Progress.CancelRequest = false;
            task = Task.Run(async () =>
            {
                try { await Work(); }
                catch (Exception ex) { Progress.WriteError(Name + ": " + ex.Message, ex.GetType().Name); }
            });
        }
    }

    public void Cancel() => Progress.CancelRequest = true;

    /// <summary>Completes when Work has ended.</summary>
    public Task WaitAsync() { lock (lockObj) return task ?? Task.CompletedTask; }
}
