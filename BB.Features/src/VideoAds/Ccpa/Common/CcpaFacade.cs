/*
 * Gives CCPA callers one entry point. It exposes the shared event aggregator and forwards each
 * popup-opening request unchanged to its command object. It returns that command's task, so
 * callers await the whole preload-and-show flow. The facade keeps nothing but the references
 * injected at construction.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.VideoAds.Ccpa.Commands;
using BB.Features.VideoAds.Ccpa.Controllers;
using Monosyne;

namespace BB.Features.VideoAds.Ccpa.Common
{
    internal class CcpaFacade : ICcpaFacade
    {
        private readonly IOpenCcpaPrivacyPolicyAcceptancePopupCommand _openCcpaPrivacyPolicyAcceptancePopupCommand;
        private readonly IOpenCcpaRefuseConfirmationPopupCommand _openCcpaRefuseConfirmationPopupCommand;

        public CcpaFacade(
            CcpaEventAggregator ccpaEventAggregator,
            IOpenCcpaPrivacyPolicyAcceptancePopupCommand openCcpaPrivacyPolicyAcceptancePopupCommand,
            IOpenCcpaRefuseConfirmationPopupCommand openCcpaRefuseConfirmationPopupCommand)
        {
            _openCcpaPrivacyPolicyAcceptancePopupCommand = openCcpaPrivacyPolicyAcceptancePopupCommand;
            _openCcpaRefuseConfirmationPopupCommand = openCcpaRefuseConfirmationPopupCommand;
            CcpaEventAggregator = ccpaEventAggregator;
        }

        /// <summary>
        /// The module registers the aggregator once per "Authenticated" lifetime scope. Within that
        /// scope, this is the same instance that the open commands and the settings raise events
        /// on.
        /// </summary>
        public CcpaEventAggregator CcpaEventAggregator { get; }

        public Task OpenCcpaPrivacyPolicyAcceptancePopupAsync(ControllerBase controller, CancellationToken token)
        {
            return _openCcpaPrivacyPolicyAcceptancePopupCommand.ExecuteAsync(controller, token);
        }

        public Task OpenCcpaRefuseConfirmationPopupAsync(ControllerBase controller, CancellationToken token)
        {
            return _openCcpaRefuseConfirmationPopupCommand.ExecuteAsync(controller, token);
        }
    }
}
