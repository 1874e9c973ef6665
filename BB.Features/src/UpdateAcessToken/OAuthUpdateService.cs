/*
 * Periodically reads the current access token from a provider and, when it differs from the last
 * token sent successfully, pushes it through the update command. The constructor starts a detached
 * loop that waits the configured interval and then runs one update pass under a semaphore. Dispose
 * only clears the running flag, so the loop stops after its pending delay and one more update
 * pass.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Composition.Infra;
using BB.SocialNetwork;
using BB.Utils;
using Core;
using DynamicConfig;
using XLog;

namespace BB.Features.UpdateAcessToken
{
    public class OAuthUpdateService : IOAuthUpdateService, IDisposable
    {
        private static readonly XLog.Logger Log = LogManager.Default.GetLogger("OAuthUpdateService");

        private readonly TimeSpan                     _interval;
        private readonly IOAuthUpdateCommand          _oAuthUpdateCommand;
        private readonly IFacebookAcessTokenProvider  _facebookAcessTokenProvider;
        private readonly SemaphoreSlim                _semaphore = new SemaphoreSlim(1);

        /// <summary>
        /// Holds the last token the server accepted. It is null until the first success, so the
        /// first non-empty token is always sent.
        /// </summary>
        private string _acessToken;
        private bool   _isRunning;

        public OAuthUpdateService(IDynamicConfig dynamicConfig, IOAuthUpdateCommand oAuthUpdateCommand,
            IFacebookAcessTokenProvider facebookAcessTokenProvider)
        {
            // The interval is read once, in seconds. A value of 10 gives a 10-second wait before
            // each check, including the first one.
            _interval                 = TimeSpan.FromSeconds(dynamicConfig.Get<int>("session:acess_token_update_interval"));
            _oAuthUpdateCommand       = oAuthUpdateCommand;
            _facebookAcessTokenProvider = facebookAcessTokenProvider;
            Start();
        }

        public void Dispose() => _isRunning = false;

        /// <summary>
        /// Runs detached from the constructor, so the first check happens only after one full
        /// interval has passed.
        /// </summary>
        private async void Start()
        {
            Log.Trace();
            _isRunning = true;
            while (_isRunning)
            {
                await Task.Delay(_interval);
                await UpdateAsync();
            }
        }

        private async Task UpdateAsync()
        {
            Log.Info("Check for update acessToken");
            // A semaphore with a count of 1 stops two update passes from overlapping and racing on
            // _acessToken.
            using (await _semaphore.LockAsync())
            {
                var currentAccessToken = await _facebookAcessTokenProvider.GetCurrentAcessTokenAsync();
                if (!string.IsNullOrEmpty(currentAccessToken) && _acessToken != currentAccessToken)
                {
                    var result = await _oAuthUpdateCommand.ExecuteAsync(currentAccessToken);
                    if (result.IsCompleted)
                    {
                        // The stored token changes only on success, so a failed update is retried
                        // with the same token on the next tick.
                        _acessToken = currentAccessToken;
                    }
                    else
                    {
                        Log.Error("UpdateAcessToken failed ");
                    }
                }
            }
        }
    }
}
