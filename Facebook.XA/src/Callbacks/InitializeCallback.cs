/*
 * Adapts an optional .NET action to the SDK's initialize callback. OnInitialized runs the action
 * if one was given and otherwise does nothing.
 */
using System;
using Xamarin.Facebook;

namespace Facebook.XA.Callbacks
{
	public class InitializeCallback : Java.Lang.Object, FacebookSdk.IInitializeCallback
	{
		private readonly Action _callback;

		public InitializeCallback(Action callback = null)
		{
			_callback = callback;
		}

		public void OnInitialized()
		{
			if (_callback != null)
			{
				_callback();
			}
		}
	}
}
