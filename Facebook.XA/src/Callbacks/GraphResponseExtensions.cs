/*
 * Maps a Graph response error to a shared Facebook exception type, and returns null when the
 * response has no error.
 */
using System;
using Facebook.Common;
using Facebook.Common.Exceptions;
using Xamarin.Facebook;

namespace Facebook.XA.Callbacks
{
	public static class GraphResponseExtensions
	{
		public static Exception GetExceptionFromResponse(this GraphResponse response, params string[] permissions)
		{
			if (response.Error == null)
			{
				return null;
			}

			return response.Error.GetExceptionFromError(permissions);
		}

		/// <summary>
		/// Checks run in order: the UserCanceled code, then the InvalidToken code, then the
		/// LoginRecoverable category. Both of the last two give FacebookUnauthorizedCallException.
		/// Next, the Transient category gives FacebookNoInternetException, and anything else
		/// becomes a general FacebookException carrying the error message.
		/// </summary>
		public static Exception GetExceptionFromError(this FacebookRequestError error, params string[] permissions)
		{
			var category = error.GetCategory();
			const int UserCanceled = 4201;
			if (error.ErrorCode == UserCanceled)
			{
				return new FacebookUserCancelledException(error.ErrorMessage);
			}
			
			const int InvalidToken = 190;
			if (error.ErrorCode == InvalidToken)
			{
				return new FacebookUnauthorizedCallException();
			}

			if (category == FacebookRequestError.Category.LoginRecoverable)
			{
				return new FacebookUnauthorizedCallException();
			}

			if (category == FacebookRequestError.Category.Transient)
			{
				return new FacebookNoInternetException("TODO:");
			}

			return new Facebook.Common.Exceptions.FacebookException(error.ErrorMessage);
		}
	}
}
