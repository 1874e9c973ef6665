/*
 * Asks the consent API whether the current user must give GDPR consent, taking the app key, user
 * id and session id from the server session. The answer is wrapped in an OperationResult carrying
 * the bool. A cancellation or any other exception is logged and turned into a result built without
 * a value.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Communication;
using Core;
using XLog;

namespace BB.Features.Gdpr
{
    public class GdprService : IGdprService
    {
        private static readonly Logger Log = LogManager.Default.GetLogger("GdprService");
        private readonly IOpenGdprConsentApi _api;
        private readonly ServerSession _serverSession;

        public GdprService(IOpenGdprConsentApi api, ServerSession serverSession)
        {
            _api = api;
            _serverSession = serverSession;
        }

        public async Task<OperationResult<bool>> CheckConsentAsync(CancellationToken token)
        {
            // These reads sit outside the try, so an exception while reading the session, for
            // example from a null OneRewardInfo, is not caught here and reaches the caller.
            string appKey = _serverSession.OneRewardInfo.AppKey;
            string userId = _serverSession.UserId.ToString();
            string sessionId = _serverSession.SessionId;
            
            try
            {
                Log.Info("Check if consent is required: appKey:" + appKey + ", userId:" + userId);
                var consentResponse = await _api.GetConsentResponseAsync(appKey, userId, sessionId, token);
                Log.Info($"Consent is required: {consentResponse.consentRequired}");
                return new OperationResult<bool>(consentResponse.consentRequired);
            }
            catch (OperationCanceledException)
            {
                Log.Warn("Consent is required check was cancelled");
                return new OperationResult<bool>();
            }
            catch(Exception ex)
            {
                Log.Error("Consent is required check was failed", ex);
                return new OperationResult<bool>();
            }
        }
    }
}
