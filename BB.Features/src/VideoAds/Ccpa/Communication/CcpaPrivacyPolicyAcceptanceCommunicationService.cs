/*
 * Keeps the accepted flag in settings in step with the server. Initialization reads the value
 * through a silent-request strategy, and only when the feature is enabled. A change is sent only
 * when it differs from the stored value, with connection-lost and error popups configured for the
 * given view context. Settings are updated only after a call completes. Each call takes a fresh
 * strategy builder from the factory, so the two calls configure separate strategies.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Execution;
using BB.Features.ErrorHandling;
using BB.Features.VideoAds.Ccpa.Common;

namespace BB.Features.VideoAds.Ccpa.Communication
{
    internal class CcpaPrivacyPolicyAcceptanceCommunicationService : ICcpaPrivacyPolicyAcceptanceCommunicationService
    {
        private readonly ICcpaSettings _ccpaSettings;
        private readonly ICcpaApi _ccpaApi;
        private readonly Func<INetworkExecutionStrategyBuilder> _executionStrategyBuilderFactory;

        public CcpaPrivacyPolicyAcceptanceCommunicationService(
            ICcpaApi ccpaApi,
            Func<INetworkExecutionStrategyBuilder> executionStrategyBuilderFactory,
            ICcpaSettings ccpaSettings)
        {
            _ccpaApi = ccpaApi;
            _executionStrategyBuilderFactory = executionStrategyBuilderFactory;
            _ccpaSettings = ccpaSettings;
        }

        public async Task InitializeAcceptanceValueAsync(CancellationToken token)
        {
            // With the feature disabled, the server is not asked and PrivacyPolicyAccepted keeps
            // its previous value.
            if (!_ccpaSettings.IsEnabled)
            {
                return;
            }

            var result = await _executionStrategyBuilderFactory()
                .ForSilentRequest(
                    100851,
                    "Error while getting ccpa acceptance value")
                .Build<Dto.GetCcpaPrivacyPolicyInfoResponse>()
                .ExecuteAsync(
                    _ccpaApi.GetCcpaPrivacyPolicyInfoAsync,
                    token);

            // If the call did not complete, the stored value is left as it was rather than reset.
            if (result.IsCompleted)
            {
                _ccpaSettings.PrivacyPolicyAccepted = result.Result.accepted;
            }
        }

        public async Task ChangeAcceptanceValueAsync(
            bool ccpaAccepted,
            IViewContext viewContext,
            CancellationToken token)
        {
            // Equal values return at once with no request. For example, confirming refusal when
            // the stored value is already false sends nothing.
            if (ccpaAccepted == _ccpaSettings.PrivacyPolicyAccepted)
            {
                return;
            }

            var result = await _executionStrategyBuilderFactory()
                .ShowConnectionLostPopupAndRetryIfNoInternet(viewContext, token)
                .ShowErrorPopupIfRecoverableException(
                    100852,
                    viewContext,
                    token,
                    "Error while setting ccpa acceptance value")
                .Build<object>()
                .ExecuteAsync(() => _ccpaApi.SetCcpaPrivacyPolicyInfoAsync(ccpaAccepted), token);
            // The setting takes the new value only after the call completes, so a failed or
            // cancelled request leaves the old value in place.
            if (result.IsCompleted)
            {
                _ccpaSettings.PrivacyPolicyAccepted = ccpaAccepted;
            }
        }
    }
}
