/*
 * Logs users in through a web login dialog and keeps the resulting session in storage.
 * Authenticate first tries the cached session, refreshing it over HTTP when configured or expired,
 * and otherwise opens the dialog; OpenCustomPage always opens the dialog. The dialog's query
 * parameters are checked for an exit code, and their message JSON becomes the new session, which
 * CachedSession saves. Exit codes on either path pass through OnCustomExitCodeAction, which
 * deletes the session on a ban. Logout only deletes the stored session.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Browser.Ng;
using Browser.Ng.Dialogs;
using Browser.Ng.Exceptions;
using Browser.Ng.Models;
using Newtonsoft.Json;
using OneConnect.Exceptions;
using OneConnect.Session;
using OneConnect.Urls;

namespace OneConnect
{
    public class RestOneConnect : IOneConnect
    {
        private static readonly XLog.Logger Log = XLog.LogManager.Default.GetLogger("RestOneConnect");

        private readonly IBrowserPlatformServices _browserPlatformServices;
        private readonly CachedSession _cachedSession;
        private readonly Func<HttpClient> _createClient;
        private readonly IExternalBrowser _externalBrowser;
        private readonly DialogMessages _message;
        private readonly IOneConnectSettings _settings;
        private readonly UriResolver _uriResolver;

        public RestOneConnect(IBrowserPlatformServices browserPlatformServices,
            IOneConnectSettings settings,
            DialogMessages message,
            ISessionStorage<OneSession> storage,
            Func<HttpClient> createClient,
            IExternalBrowser externalBrowser)
        {
            _browserPlatformServices = browserPlatformServices;
            _settings = settings;
            _message = message;
            _cachedSession = new CachedSession(storage, _settings.StorageId, settings.AccessTokenSafetyGap);
            _createClient = createClient;
            _externalBrowser = externalBrowser;

            _uriResolver = new UriResolver(settings);
        }

        public async Task<OneConnectId> Authenticate()
        {
            Log.Info("Authenticate user silently");
            // Reading Session loads it from storage on first use.
            if (_cachedSession.Session != null)
            {
                if ((_settings.UseRefreshOnEachSilentAuthentication || _cachedSession.IsExpired()))
                {
                    try
                    {
                        await RefreshSession();
                    }
                    catch (OneConnectExitCodeException ex)
                    {
                        // A 502 or 503 during refresh is tolerated and the old session is kept;
                        // other exit codes, such as a ban, propagate.
                        if (ex.Code == ExitCodes.ServiceUnavailable)
                        {
                            Log.Warn("Got service unavailable when refreshing token", ex);
                        }
                        else
                        {
                            throw;
                        }
                    }
                }

                // A successful refresh has replaced the session and its expiry; a failed one
                // leaves the old session, which is returned only while unexpired.
                if (_cachedSession.Session != null)
                {
                    if (_cachedSession.IsExpired())
                    {
                        _cachedSession.Remove();
                    }
                    else
                    {
                        return _cachedSession.Session.ToOneId();
                    }
                }
            }

            // Reached with no stored session or an expired one: the user logs in through the
            // dialog.
            return await AuthenticateInternal(_uriResolver.GetBaseUrlWithQuery());
        }

        public Task<OneConnectId> OpenCustomPage(string pageId, string payload)
        {
            Log.Info($"Open custom page {pageId}.");
            // The payload is escaped here because UrlBuilder appends values as given.
            return AuthenticateInternal(_uriResolver.GetCustomPageWithQuery(pageId, Uri.EscapeDataString(payload)));
        }

        private async Task<OneConnectId> AuthenticateInternal(string authenticationUrl)
        {
            Log.Info("AuthenticateInternal");
            try
            {
                var messageAsDictionary = await ExecuteBrowserAction(authenticationUrl);
                // Throws unless the result carries AUTHENTICATION_SUCCESS; a missing exitCode
                // raises UnknownErrorException, which skips the catch below.
                messageAsDictionary.CheckExitCodeAndThrow();
                var session = messageAsDictionary.GetObjectFromMessage<SessionDto>();

                // The Session setter saves to storage, so the next Authenticate can reuse it.
                _cachedSession.Session = session.ToSession(_settings.StorageId);

                return session.ToId();
            }
            catch (OneConnectExitCodeException ex)
            {
                // Also catches user cancel, which is an exit-code exception; only a ban changes
                // state.
                OnCustomExitCodeAction(ex);

                throw;
            }
        }

        public Task Logout()
        {
            Log.Info("Logout OneConnect user.");
            try
            {
                _cachedSession.Remove();
            }
            catch (Exception ex)
            {
                Log.Error("Could not remove session.", ex);
            }

            // Returns an already completed task; a storage failure above is only logged.
            return Task.FromResult(new object());
        }

        private async Task<Dictionary<string, string>> ExecuteBrowserAction(string url)
        {
            try
            {
                // A new controller per call gives each login its own task; disposal after the
                // await closes the dialog once a result or failure arrives.
                using (
                    var controller = new OneConnectDialogController(_browserPlatformServices, _externalBrowser, _settings,
                        _uriResolver))
                {
                    return await controller.Show(url, _message);
                }
            }
            catch (BrowserNoInternetException e)
            {
                // Browser library exceptions map to this library's types, keeping only the
                // message.
                throw new OneConnectNoInternetException(e.Message);
            }
            catch (BrowserUserCancelledException e)
            {
                throw new OneConnectUserCanceledException(e.Message);
            }
        }

        private async Task RefreshSession()
        {
            Log.Info("Refresh OneConnect session");
            try
            {
                var session = _cachedSession.Session;
                // Without a refresh token nothing is sent and the session stays as it is.
                if (string.IsNullOrEmpty(session?.RefreshToken))
                {
                    return;
                }

                var response =
                    await
                        Post<RefreshResponse>(_uriResolver.GetRefreshEndpointUrl(session.RefreshToken), null,
                            CancellationToken.None);
                // A null result, from a non-ban 400 or any status other than 200, 502 and 503,
                // keeps the current session.
                if (response != null)
                {
                    _cachedSession.Session = response.ToOneSession(_settings.StorageId);
                }
            }
            catch (OneConnectExitCodeException ex)
            {
                // A ban deletes the session before the exception reaches Authenticate.
                OnCustomExitCodeAction(ex);

                throw;
            }
            catch (Exception ex)
            {
                // Any other failure, such as a timeout, an unparseable body or a bad expires_in,
                // is logged and swallowed, leaving the session unchanged.
                Log.Error("POST request failed.", ex);
            }
        }

        private void OnCustomExitCodeAction(OneConnectExitCodeException ex)
        {
            switch (ex.Code)
            {
                case ExitCodes.AccountBanned:
                    _cachedSession.Remove();
                    break;
            }
        }

        private async Task<T> Post<T>(string url, HttpContent content, CancellationToken token)
        {
            // Logs only the part before '?', so the refresh token in the query stays out of the
            // log.
            Log.Debug($"POST request {WithoutQuery(url)}");

            // Each call gets a fresh client from the factory and disposes of it afterwards.
            using (var httpClient = _createClient())
            {
                httpClient.Timeout = _settings.Timeout;
                var response = await httpClient.PostAsync(url, content, token);
                Log.Debug($"Post to {WithoutQuery(url)} finished, status is {response.StatusCode}");

                // Gateway failures become ServiceUnavailable, which Authenticate tolerates.
                if (response.StatusCode == HttpStatusCode.ServiceUnavailable || response.StatusCode == HttpStatusCode.BadGateway)
                {
                    throw new OneConnectExitCodeException(ExitCodes.ServiceUnavailable, string.Empty);
                }

                if (response.StatusCode == HttpStatusCode.BadRequest)
                {
                    var errorResponseString = await response.Content.ReadAsStringAsync();
                    Log.Debug($"Post {WithoutQuery(url)} {response.StatusCode}{Environment.NewLine}{errorResponseString}");
                    // Only the account_banned error escalates, carrying the raw body as its
                    // description; a body that fails to parse throws out of Post.
                    var errorResponse = (ErrorDto)JsonConvert.DeserializeObject(errorResponseString, typeof(ErrorDto));
                    if (errorResponse.error == ErrorCodes.AccountBanned)
                    {
                        throw new OneConnectExitCodeException(ExitCodes.AccountBanned, errorResponseString);
                    }

                    // Other bad requests yield default(T), which is null for RefreshResponse.
                    return default(T);
                }

                if (response.StatusCode == HttpStatusCode.OK)
                {
                    var responseString = await response.Content.ReadAsStringAsync();
                    Log.Debug($"Post {WithoutQuery(url)} {response.StatusCode}");
                    return (T)JsonConvert.DeserializeObject(responseString, typeof(T));
                }

                return default(T);
            }
        }

        private static string WithoutQuery(string url)
        {
            if (url == null)
            {
                return null;
            }

            // A URL with no '?' is returned unchanged.
            var index = url.IndexOf('?');
            return index < 0 ? url : url.Substring(0, index);
        }
    }
}
