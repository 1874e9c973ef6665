/*
 * Interprets the query parameters returned by the login dialog. CheckExitCodeAndThrow turns the
 * exitCode entry into success or an exception, GetObjectFromMessage deserializes the JSON held in
 * the message entry, and TryGetSession builds a session straight from token entries. Missing
 * entries are reported through IsMissing text such as "message is missing".
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using OneConnect.Exceptions;

namespace OneConnect.Session
{
    internal static class ReadonlyDictionaryExtension
    {
        private static readonly XLog.Logger Log = XLog.LogManager.Default.GetLogger("ReadonlyDictionaryExtension");
        
        private const string TOKEN = "access_token";
        private const string REFRESH_TOKEN = "refresh_token";
        private const string EXPIRES_IN = "expires_in";

        private const string EXIT_CODE = "exitCode";
        private const string MESSAGE = "message";

        public static T GetObjectFromMessage<T>(this IReadOnlyDictionary<string, string> @this)
        {
            if (!@this.ContainsKey(MESSAGE))
            {
                // Without a message entry there is nothing to deserialize; the error names the
                // missing key.
                throw new OneConnectException("Could not fetch data: " + @this.IsMissing(MESSAGE));
            }

            var json = @this[MESSAGE];
            try
            {
                // A JSON literal null comes back as null rather than throwing; other parse errors
                // are wrapped with the raw JSON.
                return (T) JsonConvert.DeserializeObject(json, typeof(T));
            }
            catch (Exception e)
            {
                throw new OneConnectException($"Could not deserialize {json} into {typeof(T)}", e);
            }
        }

        public static bool TryGetSession(this IReadOnlyDictionary<string, string> @this, string storageId,
            ref OneSession session)
        {
            // All three keys must be present; on any failure session is left untouched and false
            // is returned.
            if (@this.ContainsKey(TOKEN) && @this.ContainsKey(REFRESH_TOKEN) && @this.ContainsKey(EXPIRES_IN))
            {
                long expireInSeconds;
                if (!long.TryParse(@this[EXPIRES_IN], out expireInSeconds))
                {
                    Log.Error("Could not parse expiration time from value=" + @this[EXPIRES_IN]);
                    return false;
                }

                // expires_in is relative, so 3600 becomes one hour after this call.
                var expirationDateTime = DateTime.Now + TimeSpan.FromSeconds(expireInSeconds);

                session = new OneSession
                {
                    AccessToken = @this[TOKEN],
                    ExpirationTime = expirationDateTime,
                    RefreshToken = @this[REFRESH_TOKEN],
                    StorageId = storageId
                };
                return true;
            }

            Log.Error("Could not get full session info for OneConnect: " + @this.IsMissing(TOKEN) + ", " +
                              @this.IsMissing(REFRESH_TOKEN) + ", " + @this.IsMissing(EXPIRES_IN));
            return false;
        }

        public static void CheckExitCodeAndThrow(this IReadOnlyDictionary<string, string> @this)
        {
            if (@this.ContainsKey(EXIT_CODE))
            {
                var exitCode = @this[EXIT_CODE];
                // Only AUTHENTICATION_SUCCESS returns normally; USER_CANCELED gets its own type,
                // and any other code, including ACCOUNT_BANNED, becomes a generic exit-code
                // exception with the message entry, or null, as description.
                switch (exitCode)
                {
                    case ExitCodes.AuthenticationSuccess:
                        break;
                    case ExitCodes.UserCanceled:
                        throw new OneConnectUserCanceledException(@this.GetValueOrDefault(MESSAGE));
                    default:
                        throw new OneConnectExitCodeException(exitCode, @this.GetValueOrDefault(MESSAGE));
                }
            }
            else
            {
                // Without exitCode the result can't be classified, so the whole dictionary travels
                // in the exception.
                throw new UnknownErrorException(@this);
            }
        }

        private static string IsMissing(this IReadOnlyDictionary<string, string> @this, string param)
        {
            // For expires_in this gives "expires_in is missing" or "expires_in is fine".
            return param + " is " + (@this.ContainsKey(param) ? "fine" : "missing");
        }

        private static TValue GetValueOrDefault<TKey, TValue>(this IReadOnlyDictionary<TKey, TValue> @this, TKey key)
        {
            return @this.ContainsKey(key) ? @this[key] : default(TValue);
        }
    }
}
