/*
 * Generic SDK callback whose Result task ends with the first outcome reported. Cancel becomes
 * FacebookUserCancelledException and an error is converted through ToFacebookException. On
 * success, the Java result is cast to TResult with JavaCast. Because the Try methods are used,
 * later reports are ignored.
 */
using System;
using System.Threading.Tasks;
using Facebook.Common.Exceptions;
using Android.Runtime;
using FacebookException = Xamarin.Facebook.FacebookException;

namespace Facebook.XA.Callbacks
{
	public class FacebookCallback<TResult> : Java.Lang.Object, Xamarin.Facebook.IFacebookCallback, IFacebookCallback<TResult> where TResult : Java.Lang.Object
	{
		private readonly TaskCompletionSource<TResult> _tcs = new TaskCompletionSource<TResult>();

		public void OnCancel()
		{
			_tcs.TrySetException(new FacebookUserCancelledException("Request canceled."));
		}

		public void OnError(FacebookException error)
		{
			_tcs.TrySetException(error.ToFacebookException());
		}

		public void OnSuccess(Java.Lang.Object result)
		{
			_tcs.TrySetResult(result.JavaCast<TResult>());
		}

		public Task<TResult> Result
		{
			get
			{
				return _tcs.Task;
			}
		}
	}
}
