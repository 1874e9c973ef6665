/*
 * Completes its Result task from a Graph JSON array callback. If the response carries an error,
 * the task fails with the mapped exception and the array is ignored. Otherwise the task ends with
 * the array paired with the full response, so callers can read the raw body.
 */
using System;
using System.Threading.Tasks;
using Org.Json;
using Xamarin.Facebook;

namespace Facebook.XA.Callbacks
{
	public class GraphJsonArrayCallback : Java.Lang.Object, GraphRequest.IGraphJSONArrayCallback, IFacebookCallback<Tuple<JSONArray, GraphResponse>>
	{
		private readonly TaskCompletionSource<Tuple<JSONArray, GraphResponse>> _tcs = new TaskCompletionSource<Tuple<JSONArray, GraphResponse>>();

		public void OnCompleted(JSONArray array, GraphResponse response)
		{
			var ex = response.GetExceptionFromResponse();
			if (ex != null)
			{
				_tcs.SetException(ex);
				return;
			}

			try
			{
				_tcs.SetResult(Tuple.Create(array, response));
			}
			catch (Exception e)
			{
				_tcs.SetException(e);
			}
		}

		public Task<Tuple<JSONArray, GraphResponse>> Result
		{
			get
			{
				return _tcs.Task;
			}
		}
	}
}
