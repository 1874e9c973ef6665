using System;
using System.Threading.Tasks;
using Org.Json;
using Xamarin.Facebook;

namespace Facebook.XA.Callbacks
{
	/// <summary>
	/// Completes its Result task from a Graph JSON object callback. If the response carries an
	/// error, the task fails with the mapped exception. Otherwise the task ends with the object
	/// paired with the full response, which callers use for either part.
	/// </summary>
	public class GraphJsonObjectCallback : Java.Lang.Object, GraphRequest.IGraphJSONObjectCallback, IFacebookCallback<Tuple<JSONObject, GraphResponse>>
	{
		private readonly TaskCompletionSource<Tuple<JSONObject, GraphResponse>> _tcs = new TaskCompletionSource<Tuple<JSONObject, GraphResponse>>();

		public void OnCompleted(JSONObject obj, GraphResponse response)
		{
			var ex = response.GetExceptionFromResponse();
			if (ex != null)
			{
				_tcs.SetException(ex);
				return;
			}

			try
			{
				_tcs.SetResult(Tuple.Create(obj, response));
			}
			catch (Exception e)
			{
				_tcs.SetException(e);
			}
		}

		public Task<Tuple<JSONObject, GraphResponse>> Result
		{
			get
			{
				return _tcs.Task;
			}
		}
	}
}
