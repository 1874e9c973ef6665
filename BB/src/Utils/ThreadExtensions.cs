/*
 * Runs work inside an IThreadEnvironment through MarshalAsync and lets the caller await its
 * outcome, with each overload bridging the two through a TaskCompletionSource. Whichever comes
 * first settles that source: the marshalled callback, which skips the work when the token is
 * already cancelled, or a token registration, which settles it with the overload's cancel result.
 * A token cancelled before the call returns that result at once without marshalling, and
 * exceptions from the work reach the awaiting caller.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Core;
using Core.Threading;

namespace BB.Utils
{
	public static class ThreadExtensions
	{
		public static async Task<OperationResult<T>> MarshalAndAwaitAsync<T>(
			this IThreadEnvironment                 threadEnvironment,
			Func<Task<OperationResult<T>>>          taskFactory,
			CancellationToken                       token)
		{
			if (token.IsCancellationRequested)
			{
				return new OperationResult<T>();
			}
			
			// Starts as an already finished empty result, so both the callback and the
			// cancellation registration have a task to hand over; the callback replaces it with
			// the factory's task.
			var result = Task.FromResult(new OperationResult<T>());
			
			// Carries the factory's task rather than its value, so Unwrap can await that task
			// afterwards.
			var tcs = new TaskCompletionSource<Task<OperationResult<T>>>();
			
			threadEnvironment.MarshalAsync(
				() =>
				{
					try
					{
						if (!token.IsCancellationRequested)
						{
							result = taskFactory();
						}
						
						tcs.TrySetResult(result);
					}
					catch (Exception e)
					{
						tcs.TrySetException(e);
					}
				});
			
			// Once the callback has set the factory's task, cancelling no longer shortens the
			// wait: Unwrap keeps waiting for that inner task and passes on its faults or
			// cancellation.
			using (token.Register(() => { tcs.TrySetResult(result); }))
			{
				return await tcs.Task.Unwrap();
			}
		}
		
		public static async Task MarshalAndAwaitAsync(
			this IThreadEnvironment                 threadEnvironment,
			Func<Task>                              taskFactory,
			CancellationToken                       token)
		{
			if (token.IsCancellationRequested)
			{
				return;
			}
			
			var result = Task.CompletedTask;
			
			var tcs = new TaskCompletionSource<Task>();
			
			threadEnvironment.MarshalAsync(
				() =>
				{
					try
					{
						if (!token.IsCancellationRequested)
						{
							result = taskFactory();
						}
						
						tcs.TrySetResult(result);
					}
					catch (Exception e)
					{
						tcs.TrySetException(e);
					}
				});
			
			// Follows the same settling rules as the generic factory overload above.
			using (token.Register(() => { tcs.TrySetResult(result); }))
			{
				await tcs.Task.Unwrap();
			}
		}
		
		public static async Task MarshalAndAwaitAsync(
			this IThreadEnvironment                 threadEnvironment,
			Action                                  action,
			CancellationToken                       token)
		{
			if (token.IsCancellationRequested)
			{
				return;
			}
			
			// The bool only signals completion; its value is never read.
			var tcs = new TaskCompletionSource<bool>();
			
			threadEnvironment.MarshalAsync(
				() =>
				{
					try
					{
						if (!token.IsCancellationRequested)
						{
							action();
						}
						
						tcs.TrySetResult(true);
					}
					catch (Exception e)
					{
						tcs.TrySetException(e);
					}
				});
			
			using (token.Register(() => { tcs.TrySetResult(true); }))
			{
				await tcs.Task;
			}
		}
		
		public static async Task<OperationResult<T>> MarshalAndAwaitAsync<T>(
			this IThreadEnvironment                 threadEnvironment,
			Func<OperationResult<T>>                func,
			CancellationToken                       token)
		{
			if (token.IsCancellationRequested)
			{
				return new OperationResult<T>();
			}
			
			var tcs = new TaskCompletionSource<OperationResult<T>>();
			
			threadEnvironment.MarshalAsync(
				() =>
				{
					try
					{
						var taskResult = new OperationResult<T>();
						
						if(!token.IsCancellationRequested)
						{
							taskResult = func();
						}
						
						tcs.TrySetResult(taskResult);
					}
					catch (Exception e)
					{
						tcs.TrySetException(e);
					}
				});
			
			// If cancellation settles the source first, the caller gets an empty result, and a
			// result that func produces later is dropped.
			using (token.Register(() => { tcs.TrySetResult(new OperationResult<T>()); }))
			{
				return await tcs.Task;
			}
		}
		
		public static async Task<T> MarshalAndAwaitAsync<T>(
			this IThreadEnvironment                 threadEnvironment,
			Func<T>                                 func,
			CancellationToken                       token,
			T                                       cancelValue)
		{
			if (token.IsCancellationRequested)
			{
				return cancelValue;
			}
			
			var tcs = new TaskCompletionSource<T>();
			
			threadEnvironment.MarshalAsync(
				() =>
				{
					try
					{
						var taskResult = cancelValue;
						
						if(!token.IsCancellationRequested)
						{
							taskResult = func();
						}
						
						tcs.TrySetResult(taskResult);
					}
					catch (Exception e)
					{
						tcs.TrySetException(e);
					}
				});
			
			// cancelValue is returned both before marshalling and when cancellation settles the
			// source first.
			using (token.Register(() => { tcs.TrySetResult(cancelValue); }))
			{
				return await tcs.Task;
			}
		}
	}
}
