/*
 * Completes its Result task with the Graph response itself. If the response carries an error, the
 * task fails instead, with the exception produced by GetExceptionFromResponse.
 */
using System.Threading.Tasks;
using Xamarin.Facebook;

namespace Facebook.XA.Callbacks
{
	public class GraphResponseCallback : Java.Lang.Object, GraphRequest.ICallback, IFacebookCallback<Xamarin.Facebook.GraphResponse>
	{
		private readonly TaskCompletionSource<Xamarin.Facebook.GraphResponse> _tcs = new TaskCompletionSource<Xamarin.Facebook.GraphResponse>();

		public void OnCompleted(Xamarin.Facebook.GraphResponse response)
		{
			var ex = response.GetExceptionFromResponse();
			if (ex != null)
			{
				_tcs.SetException(ex);
				return;
			}

			_tcs.SetResult(response);
		}

		public Task<Xamarin.Facebook.GraphResponse> Result
		{
			get
			{
				return _tcs.Task;
			}
		}
	}
}
