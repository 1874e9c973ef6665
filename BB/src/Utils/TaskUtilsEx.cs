/*
 * Awaits an event-driven value and wraps it in an operation result, so that cancellation becomes
 * an empty result instead of an exception.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Core;
using Core.Threading;
using Core.Utils;

namespace BB.MonosyneExt
{
	public static partial class TypeExtensions
	{
		public static async Task<IOperationResult<T>> FromEventSafeAsync<T>(
			Action<Action<T>>   subscribe,
			Action<Action<T>>   unSubscribe,
			CancellationToken   token)
		{
			try
			{
				var value = await TaskUtils.FromEvent(subscribe, unSubscribe, token);
				
				return new OperationResult<T>(value);
			}
			catch (TaskCanceledException)
			{
				// Only TaskCanceledException is caught here, and it yields a parameterless result;
				// every other exception still propagates.
				return new OperationResult<T>();
			}
		}
	}
}
