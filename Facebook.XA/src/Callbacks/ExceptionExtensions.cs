/*
 * Maps an SDK exception to one of the shared Facebook exception types, mainly by checking its
 * message text. Network-style messages are checked first, so they win over the exception's type.
 */
using System;
using Facebook.Common.Exceptions;

namespace Facebook.XA.Callbacks
{
	public static class ExceptionExtensions
	{
		public static FacebookException ToFacebookException(this Xamarin.Facebook.FacebookException ex)
		{
			var message = ex.Message ?? string.Empty;

			// Matches the exact URL message case-insensitively, or the text ERR_NAME_NOT_RESOLVED
			// or connection anywhere in the message. For example, an authorization error whose
			// message mentions connection becomes FacebookNoInternetException.
			if (string.Equals(message, "Couldn't find the URL.", StringComparison.InvariantCultureIgnoreCase) || message.IndexOf("ERR_NAME_NOT_RESOLVED", StringComparison.InvariantCultureIgnoreCase) != -1 || message.IndexOf("connection", StringComparison.InvariantCultureIgnoreCase) != -1)
			{
				return new FacebookNoInternetException(ex);
			}

			if (ex is Xamarin.Facebook.FacebookAuthorizationException)
			{
				// This URL check is case-sensitive, unlike the checks above.
				if (message.IndexOf("URL", StringComparison.InvariantCulture) != -1)
				{
					return new FacebookNoInternetException(ex);
				}

				if (message == "User logged in as different Facebook user.")
				{
					return new FacebookUserChangedException(message);
				}

				return new FacebookUnauthorizedCallException(message);
			}

			if (ex is Xamarin.Facebook.FacebookOperationCanceledException)
			{
				return new FacebookUserCancelledException(message);
			}

			// Any other SDK exception is wrapped in the general FacebookException.
			return new FacebookException(ex);
		}
	}
}
