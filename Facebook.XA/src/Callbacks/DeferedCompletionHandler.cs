/*
 * Turns the SDK's deferred app link fetch into a task. The first OnDeferredAppLinkDataFetched call
 * completes Result with the data it receives. Because TrySetResult is used, any later call is
 * ignored.
 */
using System;
using System.Threading.Tasks;
using Java.Lang;
using Xamarin.Facebook.AppLinks;
using XLog;
using String = Java.Lang.String;

namespace Facebook.XA.Callbacks
{
	public class DeferedCompletionHandler : Java.Lang.Object, AppLinkData.ICompletionHandler
	{
		private static readonly Logger Log = LogManager.Default.GetLogger("DeferedCompletionHandler");
		private readonly TaskCompletionSource<AppLinkData> _tcs = new TaskCompletionSource<AppLinkData>();

		public void OnDeferredAppLinkDataFetched(AppLinkData appLinkData)
		{
			_tcs.TrySetResult(appLinkData);
		}

		public Task<AppLinkData> Result
		{
			get
			{
				return _tcs.Task;
			}
		}
	}
}
