/*
 * Implements the shared Facebook API on Android by sending Graph API requests through the Xamarin
 * Facebook SDK, each signed with the SDK's current access token. Each call builds its request
 * inside a lambda that AsyncUtil runs with a fresh callback object, then awaits that callback's
 * task. Most calls also race the callback against the settings' timeout. Raw JSON from the
 * responses is deserialized into DTOs and mapped to the common model types. GetMe continues into
 * friend paging when the embedded friends list in the profile has more pages.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Graphics;
using Android.OS;
using Facebook.Common;
using Facebook.Common.DTO;
using Facebook.Common.Model;
using Facebook.XA.Callbacks;
using Newtonsoft.Json;
using Org.Json;
using XLog;
using Tuple1 = System.Tuple<Org.Json.JSONArray, Xamarin.Facebook.GraphResponse>;
using Tuple2 = System.Tuple<Org.Json.JSONObject, Xamarin.Facebook.GraphResponse>;

namespace Facebook.XA
{
	public class AndroidFacebookApi : IFacebookApi
	{
		/// <summary>
		/// Page size for the invitable-friends request only; friend paging uses the FriendsLimit
		/// from the settings instead.
		/// </summary>
		private const int FriendsLimit = 5000;

		private static readonly Logger Log = LogManager.Default.GetLogger("AndroidFacebookApi");
		/// <summary>
		/// Supplies the timeout, Graph API version and friends page size read by every request
		/// below.
		/// </summary>
		private readonly FacebookSettings _settings;

		public AndroidFacebookApi(Activity activity, FacebookSettings settings)
		{
			_settings = settings;
		}

		/// <summary>
		///     Gets user's info asynchronously.
		/// </summary>
		/// <returns>User's info.</returns>
		public async Task<FacebookUser> GetMe(string accessToken, string[] userFields, CancellationToken token)
		{
			Log.Info("GetMe");
			var joinedUserFields = UserConverter.ConvertToQueryParameter(userFields, _settings.FriendsLimit);

			// The request is built and started inside the lambda, so the callback exists before
			// the SDK can complete it. If the callback does not finish within _settings.Timeout,
			// AsyncUtil throws FacebookNoInternetException.
			var meResult = await AsyncUtil.AsynchronizeWithTimeout<GraphJsonObjectCallback, Tuple2>(_settings.Timeout, new GraphJsonObjectCallback(), clb =>
			{
				var request = global::Xamarin.Facebook.GraphRequest.NewMeRequest(global::Xamarin.Facebook.AccessToken.CurrentAccessToken, clb);
				request.Parameters.PutString("fields", joinedUserFields);
				request.Version = _settings.ApiVersion;
				request.ExecuteAsync();
			});

			// ToUser takes the count and after cursor from the first embedded friends page only.
			var userData = meResult.Item1.ToUser();
			// A non-blank cursor means more friend pages exist. They are fetched with only the id
			// field and their count is added, so a first page of 25 plus 40 fetched friends gives
			// FriendsInAppCount 65.
			if (!string.IsNullOrWhiteSpace(userData.AfterCursor))
			{
				var friendsResult = await GetFriendsInternal(accessToken, token, "id", userData.AfterCursor);
				userData.FriendsInAppCount += friendsResult.Count();
			}

			return userData;
		}

		/// <summary>
		///     Gets current list of permissions for user.
		/// </summary>
		/// <returns>Current list of permissions.</returns>
		public async Task<IEnumerable<string>> GetCurrentPermissions(string accessToken, CancellationToken token)
		{
			Log.Info("GetCurrentPermissions");
			var response = await AsyncUtil.AsynchronizeWithTimeout<GraphResponseCallback, global::Xamarin.Facebook.GraphResponse>(_settings.Timeout, new GraphResponseCallback(), clb =>
			{
				var request = global::Xamarin.Facebook.GraphRequest.NewGraphPathRequest(global::Xamarin.Facebook.AccessToken.CurrentAccessToken, "me/permissions", clb);
				request.Version = _settings.ApiVersion;
				request.ExecuteAsync();
			});

			// Only permissions whose status is granted are returned.
			return DataExtensions.GetPermissions(response.JSONObject);
		}

		/// <summary>
		///     Gets list of friends (it is friends that use the same app and share the same permissions set)
		/// </summary>
		/// <returns>List of app friends.</returns>
		public Task<IEnumerable<FacebookFriend>> GetFriends(string accessToken, CancellationToken token)
		{
			return GetFriendsInternal(accessToken, token);
		}

		/// <summary>
		/// Requests friend pages of _settings.FriendsLimit in a loop until a page lacks either an
		/// after cursor or a next link. Passing after starts from that page instead of the first.
		/// Every page's friends, including the last page's, are collected into one list.
		/// </summary>
		private async Task<IEnumerable<FacebookFriend>> GetFriendsInternal(string accessToken, CancellationToken token, string fields = "id,name,first_name,last_name", string after = null)
		{
			Log.Info("GetFriendsInternal");
			var afterCursor = after;
			var hasAfterCursor = true;
			var limit = _settings.FriendsLimit;
			var result = new List<FacebookFriend>();
			while (hasAfterCursor)
			{
				// The lambda reads afterCursor and runs before the await, so each iteration sends
				// the cursor saved by the previous page.
				var json = await AsyncUtil.AsynchronizeWithTimeout<GraphJsonArrayCallback, Tuple1>(_settings.Timeout, new GraphJsonArrayCallback(), clb =>
				{
					var request = global::Xamarin.Facebook.GraphRequest.NewMyFriendsRequest(global::Xamarin.Facebook.AccessToken.CurrentAccessToken, clb);
					request.Parameters.PutString("fields", fields);
					request.Parameters.PutInt("limit", limit);
					request.Version = _settings.ApiVersion;
					if (!string.IsNullOrWhiteSpace(afterCursor))
					{
						request.Parameters.PutString("after", afterCursor);
					}

					request.ExecuteAsync();
				});
				// The page is read from the raw response text, so that the paging block is
				// deserialized together with the data.
				var dto = JsonConvert.DeserializeObject<DataWrapperDto<List<FriendDto>>>(json.Item2.RawResponse);
				// A null DTO or a blank cursor or next link ends the loop. That page's friends are
				// still added below.
				if (dto != null && dto.paging != null && dto.paging != null && !string.IsNullOrWhiteSpace(dto.paging.cursors.after) && !string.IsNullOrWhiteSpace(dto.paging.next))
				{
					afterCursor = dto.paging.cursors.after;
				}
				else
				{
					hasAfterCursor = false;
				}

				var friends = ToFriends(dto);
				result.AddRange(friends);
			}

			return result;
		}

		/// <summary>
		///     Gets a set of friends who can be invited to current app. Note: there is Facebook error 369265310 in SDK:
		///     "You cannot access the app till you log in to www.facebook.com and follow the instructions given. Request failed
		///     operform" on app_invite/?act=list&method=get&limit=5000&excluded_ids=[' + $excludedIds + ']
		/// </summary>
		/// <returns>Friends that can be invited to current app.</returns>
		public async Task<IEnumerable<FacebookFriend>> GetInvitableFriends(string accessToken, IEnumerable<string> excludedIds, CancellationToken token)
		{
			Log.Info("GetInvitableFriends");
			var response = await AsyncUtil.AsynchronizeWithTimeout<GraphResponseCallback, global::Xamarin.Facebook.GraphResponse>(_settings.Timeout, new GraphResponseCallback(), clb =>
			{
				// The request is a POST to me/invitable_friends with a method=get parameter, and
				// it uses the fixed FriendsLimit page size.
				var request = new global::Xamarin.Facebook.GraphRequest(global::Xamarin.Facebook.AccessToken.CurrentAccessToken, "me/invitable_friends", null, global::Xamarin.Facebook.HttpMethod.Post, clb)
				{
					Version = _settings.ApiVersion
				};

				request.Parameters.PutString("fields", "id,name,first_name,last_name,picture");
				request.Parameters.PutInt("limit", FriendsLimit);
				// Each id is quoted and the list is bracketed, so ids 1 and 2 become ['1','2'],
				// and no ids becomes [].
				var ids = string.Format("[{0}]", string.Join(",", excludedIds.Select(id => string.Format("'{0}'", id))));
				request.Parameters.PutString("excluded_ids", ids);
				request.Parameters.PutString("method", "get");
				request.ExecuteAsync();
			});

			var dto = JsonConvert.DeserializeObject<DataWrapperDto<List<FriendDto>>>(response.RawResponse);
			return ToFriends(dto);
		}

		public Task<T> PostActivity<T>(string appId, Dictionary<string, string> parameters, CancellationToken token)
		{
			// Completes at once with default(T); no request is sent.
			return Task.FromResult(default(T));
		}

		public async Task<string> PostPictureToStaging(string accessToken, Stream imageStream, CancellationToken token)
		{
			Log.Info("PostPictureToStaging");
			// Unlike the other calls, there is no timeout here; this waits for however long the
			// SDK callback takes.
			var result = await AsyncUtil.Asynchronize<GraphResponseCallback, global::Xamarin.Facebook.GraphResponse>(new GraphResponseCallback(), clb =>
			{
				// The stream is decoded into a Bitmap, which is sent as the file parameter.
				var request = CreateUploadStagingResourceWithImageRequest(global::Xamarin.Facebook.AccessToken.CurrentAccessToken, BitmapFactory.DecodeStream(imageStream), clb);
				request.Version = _settings.ApiVersion;
				request.ExecuteAsync();
			});

			var dto = JsonConvert.DeserializeObject<PublishedImageDto>(result.RawResponse);
			// Returns the uri from the response, or null when the body deserializes to null.
			return dto != null ? dto.uri : null;
		}

		public Task<bool> IsSessionValid(string accessToken, string appId, CancellationToken token)
		{
			Log.Info("IsSessionValid");
			// Checks only the expiry of the SDK's current token against the device clock; no
			// request is made.
			return Task.FromResult(global::Xamarin.Facebook.AccessToken.CurrentAccessToken.Expires.After(new Java.Util.Date()));
		}

		public Task<DateTime> GetTokenExpirationTime(string accessToken, string appId, CancellationToken token)
		{
			Log.Info("GetTokenExpirationTime");
			// Always throws NotSupportedException after logging.
			throw new NotSupportedException();
		}

		/// <summary>
		/// Returns an empty sequence for a null DTO or null data and skips null entries. The
		/// mapping is lazy, so it runs when the result is enumerated.
		/// </summary>
		private static IEnumerable<FacebookFriend> ToFriends(DataWrapperDto<List<FriendDto>> dto)
		{
			if (dto != null && dto.data != null)
			{
				return dto.data.Where(f => f != null).Select(f => f.ToFriend());
			}

			return Enumerable.Empty<FacebookFriend>();
		}

		/// <summary>
		/// Wraps the bitmap in a one-entry bundle under the key file and posts it to
		/// me/staging_resources.
		/// </summary>
		private static global::Xamarin.Facebook.GraphRequest CreateUploadStagingResourceWithImageRequest(global::Xamarin.Facebook.AccessToken accessToken, Bitmap image, global::Xamarin.Facebook.GraphRequest.ICallback callback)
		{
			var imageParameter = new Bundle(1);
			imageParameter.PutParcelable("file", image);
			return new global::Xamarin.Facebook.GraphRequest(accessToken, "me/staging_resources", imageParameter, global::Xamarin.Facebook.HttpMethod.Post, callback);
		}
	}
}
