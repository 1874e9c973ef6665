using System.Collections.Concurrent;
using lornerex.App;

namespace lornerex.App.UI.Desktop;

/// <summary>
/// Custom SynchronizationContext that marshals posted/sent callbacks onto the UI thread
/// by queueing them and executing them when the render loop pumps the queue.
/// This guarantees await continuations run on the UI thread (same as WinForms/WPF).
/// </summary>
internal class uiDesktopSynchronizationContext : SynchronizationContext
{
	private readonly int uiThreadId;
	/// <summary>
	/// Posts can come from any thread, so the queue is concurrent. Items are only run by Pump on
	/// the UI thread.
	/// </summary>
	private readonly ConcurrentQueue<(SendOrPostCallback callback, object? state)> queue = new();

	public uiDesktopSynchronizationContext(int uiThreadId)
	{
		this.uiThreadId = uiThreadId;
	}

	public override void Post(SendOrPostCallback d, object? state)
	{
		// Never runs the callback inline, even on the UI thread. It always waits for the next
		// Pump.
		queue.Enqueue((d, state));
	}

	public override void Send(SendOrPostCallback d, object? state)
	{
		// If already on the UI thread, invoke directly to avoid deadlock
		if (Environment.CurrentManagedThreadId == uiThreadId)
		{
			d(state);
			return;
		}

		// Otherwise block until executed on the UI thread
		using var done = new ManualResetEventSlim();
		// done.Set is in a finally block so that Send always wakes up, even if the callback
		// throws. The exception is then logged by Pump and not passed back to the caller.
		queue.Enqueue((s =>
		{
			try { d(s); }
			finally { done.Set(); }
		}, state));
		// Blocks until the next frame runs the item. If the render loop stops, this wait never
		// ends.
		done.Wait();
	}

	/// <summary>
	/// Pumps the queue — called once per frame on the UI thread.
	/// Executes the callbacks that were queued before this call.
	/// </summary>
	public void Pump()
	{
		// Process only the items present at the start to avoid starving paint/input
		var count = queue.Count;
		// Items added while the queue is being pumped, including ones a callback posts, wait for
		// the next frame. This keeps a frame from running forever.
		while (count-- > 0 && queue.TryDequeue(out var item))
		{
			try
			{
				item.callback(item.state);
			}
			catch (Exception ex)
			{
				bbApp.Progress.WriteError($"UI continuation failed: {ex.Message}");
			}
		}
	}

	/// <summary>
	/// Returns the same instance, so all copies share one queue and one UI thread.
	/// </summary>
	public override SynchronizationContext CreateCopy() => this;
}
