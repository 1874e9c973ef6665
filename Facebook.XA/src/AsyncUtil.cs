/*
 * Turns SDK callback objects into awaitable tasks. The caller's action receives the callback and
 * starts the request, then the method awaits the callback's Result task.
 */
using System;
using System.Threading.Tasks;
using Facebook.Common.Exceptions;
using Facebook.XA.Callbacks;
using XLog;

namespace Facebook.XA
{
	public static class AsyncUtil
	{
		private static readonly Logger Log = LogManager.Default.GetLogger("AsyncUtil");

		public static async Task<TResponse> Asynchronize<TCallback, TResponse>(TCallback clb, Action<TCallback> func)
			where TCallback : IFacebookCallback<TResponse>
		{
			func.Invoke(clb);
			// A failure recorded on the callback's task is rethrown here by the await.
			return await clb.Result;
		}

		public static Task<TResponse> Asynchronize<TResponse>(FacebookCallback<TResponse> clb, Action<FacebookCallback<TResponse>> func)
			where TResponse : Java.Lang.Object
		{
			// Shortcut that fills in the FacebookCallback type argument.
			return Asynchronize<FacebookCallback<TResponse>, TResponse>(clb, func);
		}

		public static async Task<TResponse> AsynchronizeWithTimeout<TCallback, TResponse>(TimeSpan timeout, TCallback clb, Action<TCallback> func)
			where TCallback : IFacebookCallback<TResponse>
		{
			// The action runs before the delay is created, so the timeout is measured from the
			// moment the request has been started.
			func.Invoke(clb);
			var timeoutTask = Task.Delay(timeout);
			if (await Task.WhenAny(new[] { timeoutTask, clb.Result }) == timeoutTask)
			{
				// The abandoned task keeps running; marking it observed lets a later fault be
				// logged instead of being left unobserved.
				AvoidUnobserved(clb.Result);
				throw new FacebookNoInternetException("Surrogate hack timeout.");
			}

			return await clb.Result;
		}

		internal static void AvoidUnobserved(this Task task)
		{
			task.ContinueWith(p => Log.Warn("Task is faulted", p.Exception), TaskContinuationOptions.OnlyOnFaulted);
		}
	}
}
