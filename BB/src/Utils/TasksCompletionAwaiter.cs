/*
 * Counts the unfinished tasks that have been captured and lets callers await the moment that count
 * drops back to zero. The first capture creates a shared completion source and the last one to
 * finish completes it.
 */
using System.Threading;
using System.Threading.Tasks;
using Monosyne;

namespace BB.Utils
{
	public class TasksCompletionAwaiter
	{
		private int _counter;

		private TaskCompletionSource<Unit> _tcs;

		public async Task<T> CaptureTaskAsync<T>(Task<T> task)
		{
			await CaptureTaskAsync((Task)task);

			return task.Result;
		}

		public async Task CaptureTaskAsync(Task task)
		{
			if (task.IsCompleted)
			{
				return;
			}

			if (Interlocked.Increment(ref _counter) == 1)
			{
				_tcs = new TaskCompletionSource<Unit>();
			}

			try
			{
				await task;
			}
			finally
			{
				if (Interlocked.Decrement(ref _counter) == 0)
				{
					_tcs.TrySetResult(Unit.Nothing);
					_tcs = null;
				}
			}
		}

		/// <summary>
		/// When nothing is in flight, this returns an already completed task.
		/// </summary>
		public Task WaitCapturedAsync() => _tcs?.Task ?? Task.CompletedTask;
	}
}
