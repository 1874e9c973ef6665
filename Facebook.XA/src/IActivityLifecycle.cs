/*
 * Declares two activity lifecycle events: Resumed, which carries no data, and Resulted, which
 * carries an int, an Android Result and an Intent.
 */
using System;
using Android.App;
using Android.Content;

namespace Facebook.XA
{
	public interface IActivityLifecycle
	{
		event Action Resumed;
		event Action<int, Result, Intent> Resulted;
	}
}
